/*
 * A group whose IsPlatformFolder flag is derived from its identifier: any identifier starting with
 * "$" counts, so a folder named Temporary ("$Temp") is a platform folder.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Templatization
{
    [Persistible(Global = true), DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public sealed class Folder : Group
    {
        [DataMember]
        public bool IsPlatformFolder
        {
            // Throws when Identifier is null.
            get { return Identifier.StartsWith("$", StringComparison.OrdinalIgnoreCase); }
            internal set { value.Drain(); }
        }

        [DataMember]
        public const string Temporary = "$Temp";

        internal Folder() { }
    }
}
