/*
 * Kinds of exported item, nested inside the partial ExportResult class and numbered from 0 in
 * declaration order, so reordering them changes their integer values.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public partial class ExportResult
    {
    public enum ExportedItem
    {
        [EnumMember]
        Folder,
        [EnumMember]
        Instance,
        [EnumMember]
        Link,
        [EnumMember]
        WorkSpace
    }
}
}
