using System.Globalization;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// Update ruleable property.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class UpdateRuleableProperty : Command
  {
    /// <summary>
    /// The ruleable to update.
    /// </summary>
    [DataMember]
    public IRuleable Ruleable { get; set; }

    /// <summary>
    /// The property to update.
    /// </summary>
    [DataMember]
    public string Property { get; set; }

    /// <summary>
    /// The new value of the property.
    /// </summary>
    [DataMember]
    public object Value { get; set; }

    /// <summary>
    /// Handle the command. Update the property of the base template.
    /// </summary>
    public override void Handle()
    {
      // The method is found by name: "Update" + "Ruleable" + Property. For example, Property
      // "Name" invokes UpdateRuleableName on the aggregate, so renaming either side breaks the
      // lookup.
      FoundationUtils.Helper.Invoke(
          Aggregate,
          string.Format(CultureInfo.InvariantCulture, "Update{0}{1}", nameof(Ruleable), Property),
          Ruleable,
          Value);
    }
  }
}
