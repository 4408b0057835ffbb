/*
 * Transient contracts for bookmark and page settings, a generated files location and per system
 * document edits sit beside SystemSettings, a persistible entity holding a setting identifier and
 * a list of child settings, so settings can form a tree. Both SystemSettings setters call
 * OnModified with the property name, new value and old value, and skip the call when nothing
 * changed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Systems
{   
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class BookmarkPageSettingTransient
    {
        [DataMember]
        public string FileType { get; set; }

        [DataMember]
        public string BookmarkCommand { get; set; }

        [DataMember]
        public string PageCommand { get; set; }

        [DataMember]
        public long EntityKey { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class GeneratedFilesPathSettingTransient
    {
        [DataMember]
        public string GeneratedFilesLocation { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class DocumentSettingTransient
    {
        [DataMember]
        public string SystemName { get; set; }

        /// <summary>
        /// Edits are split three ways: modified and new entries carry full settings, while
        /// deletions carry only strings.
        /// </summary>
        [DataMember]
        public IList<BookmarkPageSettingTransient> ModifiedBookmarkPageSettings { get; set; }

        [DataMember]
        public IList<BookmarkPageSettingTransient> NewBookmarkPageSettings { get; set; }

        [DataMember]
        public IList<string> DeletedBookmarkPageSettings { get; set; }

    }

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class SystemSettings : Entity , ISystemSettings
    {
        #region ISystemSettings Members

        [DataMember]
         [Persistent]
        public string SettingIdentifier
        {
            get { return settingIdentifier; }
            set
            {
                // Comparing first keeps OnModified from being called when a value is set to
                // itself.
                if (settingIdentifier != value)
                {
                    var old = settingIdentifier;
                    settingIdentifier = value;
                    OnModified("SettingIdentifier", value, old, true);
                }
            }
        }

        [Persistent]
        public IList<ISystemSettings> ChildSettingsList
        {
            get { return childSettingsList; }
            set
            {
                if (!ReferenceEquals(childSettingsList, value))
                {
                    var old = childSettingsList;
                    // The incoming list is wrapped in a References collection tied to this entity
                    // and property name; the getter returns that wrapper, so a later set compares
                    // against the wrapper, not the list originally passed.
                    childSettingsList = new References<ISystemSettings>(value, this, "ChildSettingsList");
                    OnModified("ChildSettingsList", value, old, true);
                }
            }
        }
        #endregion

        [Persistent]
        private string settingIdentifier;
        /// <summary>
        /// The field, not the property, is the data member, serialized under the property's name.
        /// </summary>
        [DataMember(Name = "ChildSettingsList")]
        [Persistent]
        private References<ISystemSettings> childSettingsList;
  }
}
