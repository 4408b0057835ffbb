using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Common
{
    /// <summary>
    /// Names a genie instance on a page: the instance, its template and its equipment. Two
    /// references with the same instance and template are equal, so a reference can key a dictionary.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Common")]
    public sealed class InstanceReference : IEquatable<InstanceReference>
    {
        public InstanceReference(string instanceName, string templateName, string equipmentName)
        {
            InstanceName = instanceName;
            TemplateName = templateName;
            EquipmentName = equipmentName;
        }

        [DataMember]
        public string InstanceName { get; private set; }

        [DataMember]
        public string TemplateName { get; private set; }

        [DataMember]
        public string EquipmentName { get; private set; }

        public bool Equals(InstanceReference other)
        {
            return other != null && string.Equals(InstanceName, other.InstanceName, StringComparison.Ordinal)
                && string.Equals(TemplateName, other.TemplateName, StringComparison.Ordinal);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as InstanceReference);
        }

        public override int GetHashCode()
        {
            return (InstanceName ?? string.Empty).GetHashCode() * 31 + (TemplateName ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return InstanceName + " (" + TemplateName + (string.IsNullOrEmpty(EquipmentName) ? string.Empty : ", " + EquipmentName) + ")";
        }
    }
}
