/*
 * Carries a request to bind one bindable to another with a chosen binding type, sent as a data
 * contract over Command<Binding>.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
	[DataContract(Name="CreateBinding", Namespace="JaldeMex.ProcessExpert.Templatization.Commands")]
	public class CreateBinding : Command<Binding>
	{
        #region Properties
        
		/// <summary>
		/// Typed as an interface, so the serializer has to resolve whatever runtime type is put
		/// here.
		/// </summary>
		[DataMember(Name="Source")]
        public IBindable Source { get; set; }
        
		
		// Common accesssors
        [DataMember(Name = "Destination")]
        public IBindable Destination { get; set; }
        
		[DataMember(Name="BindingType")]
        public BindingType BindingType { get; set; }
        
		#endregion
    }
}
