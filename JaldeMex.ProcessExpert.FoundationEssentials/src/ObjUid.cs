using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    /// <summary>
    /// Identifies a persisted object across the client and the server: its system (database), its
    /// type and its key.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials")]
    public sealed class ObjUid : IEquatable<ObjUid>
    {
        [DataMember]
        private string typeName;

        private Type objectType;

        public ObjUid(string system, Type objectType, long id)
        {
            this.System = system;
            this.objectType = objectType;
            this.typeName = objectType == null ? null : objectType.AssemblyQualifiedName;
            this.Id = id;
        }

        [DataMember]
        public string System { get; private set; }

        [DataMember]
        public long Id { get; private set; }

        public Type ObjectType
        {
            get { return this.objectType ?? (this.objectType = this.typeName == null ? null : Type.GetType(this.typeName)); }
        }

        public bool Equals(ObjUid other)
        {
            return other != null && this.Id == other.Id && this.typeName == other.typeName
                && string.Equals(this.System, other.System, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ObjUid);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode() ^ (this.typeName ?? string.Empty).GetHashCode() ^ (this.System ?? string.Empty).ToUpperInvariant().GetHashCode();
        }

        public override string ToString()
        {
            return this.System + "/" + (this.ObjectType == null ? this.typeName : this.ObjectType.Name) + "/" + this.Id;
        }
    }
}
