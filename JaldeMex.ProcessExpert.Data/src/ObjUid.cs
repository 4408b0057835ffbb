// ObjUid: names one entity across the systems a client sees: the system (database) holding it,
// its type and its key. It lives with the data layer because Entity.UId gives it.
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.FoundationEssentials
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials")]
    public sealed class ObjUid : IEquatable<ObjUid>
    {
        public ObjUid(string system, Type type, long id)
        {
            this.System = system;
            this.TypeName = type == null ? null : type.AssemblyQualifiedName;
            this.Id = id;
        }

        [DataMember]
        public string System { get; private set; }

        /// <summary>The assembly-qualified name of the entity's type.</summary>
        [DataMember]
        public string TypeName { get; private set; }

        [DataMember]
        public long Id { get; private set; }

        public Type Type
        {
            get { return this.TypeName == null ? null : global::System.Type.GetType(this.TypeName, false); }
        }

        public bool Equals(ObjUid other)
        {
            return other != null && this.Id == other.Id
                && string.Equals(this.System, other.System, StringComparison.OrdinalIgnoreCase)
                && this.TypeName == other.TypeName;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ObjUid);
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode() ^ (this.TypeName == null ? 0 : this.TypeName.GetHashCode());
        }

        public override string ToString()
        {
            var type = this.TypeName == null ? null : this.TypeName.Split(',')[0];
            return this.System + "/" + type + "#" + this.Id;
        }
    }
}
