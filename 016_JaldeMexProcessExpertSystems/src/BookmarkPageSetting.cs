using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// This object is required to identify the commands that are required to generate the bookmark and page numbers for each type of files that the system generates.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible] 
    public class BookmarkPageSetting : Data.Entity
    {
        /// <summary>
        /// Type of the file
        /// </summary>
        [Persistent]
        private string fileType; 
        
        /// <summary>
        /// path of the executable which should be executed to generate the bookmarks and aso the parameters of the command
        /// </summary>
        [Persistent]
        private string bookmarkCommand; 
        
        /// <summary>
        /// path of the executable which should be executed to generate the PageNumbers and aso the parameters of the command
        /// </summary>
        [Persistent]
        private string pageCommand; 

        /// <summary>
        /// Gets or sets the type of the file.
        /// </summary>
        /// <value>The type of the file.</value>
        [Persistent]
        [DataMember]
        public string FileType
        {
            get { return this.fileType; }
            set
            {
                // A change is recorded only when the value differs, so assigning the same file
                // type raises no OnModified.
                if (this.fileType != value)
                {
                    string oldValue = this.fileType;
                    this.fileType = value;
                    this.OnModified("FileType", value, oldValue);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the bookmark command.
        /// </summary>
        /// <value>The bookmark command.</value>
        [DataMember]
        [Persistent]
        public string BookmarkCommand
        {
            // Holds both the executable path and its arguments in one string.
            get { return this.bookmarkCommand; }
            set
            {
                if (this.bookmarkCommand != value)
                {
                    string oldValue = this.bookmarkCommand;
                    this.bookmarkCommand = value;
                    this.OnModified("BookmarkCommand", value, oldValue);
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the page command.
        /// </summary>
        /// <value>The page command.</value>
        [DataMember]
        [Persistent]
        public string PageCommand
        {
            // Like the bookmark command, this holds the executable path and its arguments
            // together.
            get { return this.pageCommand; }
            set
            {
                if (this.pageCommand != value)
                {
                    string oldValue = this.pageCommand;
                    this.pageCommand = value;
                    this.OnModified("PageCommand", value, oldValue);
                }
            }
        }
    }
}
