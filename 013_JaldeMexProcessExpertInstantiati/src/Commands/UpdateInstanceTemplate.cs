/*
 * Command that hands the instances chosen for a template update to the target's update handler. It
 * returns the candidate result that the handler receives and fills in.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Instantiation.Commands
{
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Commands")]
  public class UpdateInstanceTemplate : StaticMultitargetCommand
  {

    /// <summary>
    /// Input data with reference to the instances for which to update the templates
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
    [DataMember]
    public IList<UpdateReplaceTemplateItem> InstancesToUpdate { get; set; }

    #region Public Methods
    public override void Initialize()
    {
      DisplayName = "Update Template";
      AdditionalInfo = "Update Instance with latest available template version";
      // These texts are set only in Initialize, so they stay empty until the framework calls it.
      AbortMessage = "Update Template operation is aborted.";
    }

    public override bool CanExecute()
    {
      return true;
    }

    public override Result Execute()
    {
      // The result starts with two empty key lists so the handler, which receives this object, can
      // add auto-generateable and linked candidate keys without a null check.
      var autoGenerateableCandidates = new AutoGenerateableCandidatesResult()
      {
        AutoGenerateableCandidates = new List<long>(),
        LinkedCandidates = new List<long>()
      };
      ((IUpdateReplaceTemplateHandler)Target).UpdateInstance(InstancesToUpdate, autoGenerateableCandidates);

      // IsSuccess is set only after the handler returns; if the handler throws, no result is
      // returned.
      autoGenerateableCandidates.IsSuccess = true;
      return autoGenerateableCandidates;
    }
    #endregion
  }
}
