/*
 * Lists actions on templates. Create through Import (0 to 4) are contract members, and two aliases
 * reuse the values of Duplicate and Import.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "TemplateAction", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum TemplateAction
    {
        [EnumMember]
        Create, 
        [EnumMember]
        Save, 
        [EnumMember]
        Update, 
        [EnumMember]
        Duplicate,
        [EnumMember]
        Import,
        MultipleTemplateDuplicate = Duplicate,
        GroupTemplateImported = Import,
        /// <summary>
        /// Parcial (5) and End (6) match no EnumMember, so DataContractSerializer cannot write
        /// them.
        /// </summary>
        Parcial,
        End
    }
}
