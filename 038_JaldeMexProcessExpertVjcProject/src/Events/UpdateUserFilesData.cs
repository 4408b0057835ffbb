/*
 * Message carrying a list of user file strings and a rebuild flag. The constructor starts with an
 * empty list and no rebuild, but the public setter can later replace the list, null included.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Events
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    public class UpdateUserFilesData : JaldeMex.ProcessExpert.FoundationEssentials.Messaging.IMessage
    {
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public List<string> UserFiles { get; set; }
        
        public bool RebuildRequired { get; set; }

        public UpdateUserFilesData()
        {
            RebuildRequired = false;
            UserFiles = new List<string>();
        }
    }
}
