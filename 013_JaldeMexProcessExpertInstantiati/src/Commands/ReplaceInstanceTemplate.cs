/*
 * Command that passes a batch of template-replacement items to the target's replace handler. The
 * handler's summaries and the replaced and linked instance lists it fills are packaged into one
 * result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation.Commands.Arguments;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Instantiation.Commands
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
  public class ReplaceInstanceTemplate : StaticTargetCommandWithArgs
  {
    #region Public Methods

    public override void Initialize()
    {
      DisplayName = "Replace Template";
      AdditionalInfo = "Replace Instance with any available template";
    }

    public override bool CanExecute()
    {
      return true;
    }

    public override Result Execute()
    {
      var result = new ReplaceTemplateResult();
      // If Arguments is missing or of another type, the handler is not called and the new result
      // is returned without setting IsSuccess.
      var commandArgs = Arguments as ReplaceTemplateArgs;
      if (commandArgs != null)
      {
        // Both lists are created before the call because the handler receives the result object
        // itself and can add instance keys to them.
        result.ReplacedInstances = new List<long>();
        result.LinkedInstances = new List<long>();
        // ToList hands the handler a copy of the items; a null ReplaceTemplateItems throws
        // ArgumentNullException here.
        var summaries = ((IUpdateReplaceTemplateHandler)Target).ReplaceInstanceTemplate(
          commandArgs.ReplaceTemplateItems.ToList(),
          result);
        result.ReplaceTemplateSummaries = summaries;
        result.IsSuccess = true;
      }

      return result;
    }
    #endregion
  }
}
