/*
 * Restricts which models a UI context may show. Only LogicalEthernetNetwork models qualify, and
 * only for a context whose ToString returns "Grid".
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
	public class UiContextFilterExtension : IUiContextFilterExtension
	{

		private readonly IList<Type> knownTypes = new List<Type>() { typeof (LogicalEthernetNetwork) };

	  public bool IsSupportedForContext(object model, object uiContext)
		{
			// A null uiContext throws NullReferenceException.
			if (model is LogicalEthernetNetwork && uiContext.ToString() == "Grid")
				return true;
			return false;
		}

  	public bool IsSupportedForContext<T>(T model, object uiContext)
		{
			return IsSupportedForContext(((object)model), uiContext);
	  }

	  public bool IsSupported(Type modelObjType)
	  {
	    // Matches exact types only, so a subclass of LogicalEthernetNetwork is reported as
	    // unsupported.
	    if (this.knownTypes.Contains(modelObjType))
	    {
	      return true;
	    }
	    return false;
	  }

	}
}
