/*
 * Persistent, serializable settings entity with a string identifier, a list of child system
 * settings and a list of bookmark page settings. The three setters share one pattern: they skip
 * the write when the new value is the same reference as the stored one. Otherwise they store the
 * value and call OnModified with the property name, new value and old value. The two list setters
 * do not store the caller's list as given; they wrap it in a new References bound to this entity
 * and the property name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <inheritdoc />
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    public class DocumentViewerSetting : Entity, ISystemSettings, IEntity
    {
        [Persistent]
        private string settingIdentifier;

        [DataMember(Name = "ChildSettingsList")]
        [Persistent]
        private References<ISystemSettings> childSettingsList;

        [Persistent]
        [DataMember(Name = "BookmarkPageSettings")]
        private References<BookmarkPageSetting> bookmarkPageSettings;

        /// <summary>
        /// Identifer of performance viewer setting entity.
        /// </summary>
        [Persistent]
        [DataMember]
        public string SettingIdentifier
        {
            get
            {
                return this.settingIdentifier;
            }

            set
            {
                // Reference/string inequality check; assigning the current value again raises no
                // OnModified.
                if (this.settingIdentifier != value)
                {
                    // The old value is captured before the overwrite so OnModified can report
                    // both.
                    var old = this.settingIdentifier;
                    this.settingIdentifier = value;
                    this.OnModified("SettingIdentifier", value, old, true);
                }
            }
        }

        /// <summary>
        /// Child settings defined for system settings.
        /// </summary>
        [Persistent]
        public IList<ISystemSettings> ChildSettingsList
        {
            get
            {
                return this.childSettingsList;
            }

            set
            {
                // Because the getter returns the stored References object, assigning the getter's
                // result back is a no-op here.
                if (this.childSettingsList != value)
                {
                    var old = this.childSettingsList;
                    // The list is wrapped in a new References tied to this entity and
                    // "ChildSettingsList"; OnModified below still receives the caller's unwrapped
                    // list.
                    this.childSettingsList = new References<ISystemSettings>(value, this, "ChildSettingsList");
                    this.OnModified("ChildSettingsList", value, old, true);
                }
            }
        }

        /// <summary>
        /// List of bookmark setting items.
        /// </summary>
        [Persistent]
        public IList<BookmarkPageSetting> BookmarkPageSettings
        {
            get
            {
                return this.bookmarkPageSettings;
            }

            set
            {
                if (this.bookmarkPageSettings != value)
                {
                    var old = this.bookmarkPageSettings;
                    // Same wrapping as ChildSettingsList, keyed by "BookmarkPageSettings".
                    this.bookmarkPageSettings = new References<BookmarkPageSetting>(value, this, "BookmarkPageSettings");
                    this.OnModified("BookmarkPageSettings", value, old, true);
                }
            }
        }
    }
}
