using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Repository;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Contains the Page Style attributes
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class PageStyleSetting : ProjectItem
    {
        /// <summary>
        /// The Page style content field.
        /// </summary>
        [Persistent]
        private Reference<LocalProjectContent> pageStyleContent;

        /// <summary>
        /// The Page style identifier field.
        /// </summary>
        [Persistent]
        [SuppressMessage("Microsoft.Runtime", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "pageStyleIdentifier")]
        private string pageStyleIdentifier;

        /// <summary>
        /// The IsDefault field.
        /// </summary>
        [Persistent]
        [SuppressMessage("Microsoft.Runtime", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "isDefault")]
        private bool isDefault;

        /// <summary>
        /// The page style file name.
        /// </summary>
        [Persistent]
        [SuppressMessage("Microsoft.Runtime", "CA1814:FileName")]
        private string pageFileName;

        #region public properties
        /// <summary>
        /// Gets or sets the domain specific content associated with this pageStyleContent
        /// This content can be the page style content.
        /// </summary>
        [Persistent]
        public LocalProjectContent PageStyleContent
        {
            get
            {
                return this.pageStyleContent;
            }

            set
            {
                if (this.pageStyleContent != value)
                {
                    LocalProjectContent oldValue = this.pageStyleContent;
                    this.pageStyleContent = value;
                    this.OnModified("PageStyleContent", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Page style identifier value
        /// </summary>
        [DataMember]
        [Persistent]
        public string PageStyleIdentifier
        {
            get
            {
                return this.pageStyleIdentifier;
            }

            set
            {
                // Ordinal comparison, so a change of letter case alone also counts as a change and
                // is recorded.
                if (!string.Equals(this.pageStyleIdentifier, value, StringComparison.Ordinal))
                {
                    string oldValue = this.pageStyleIdentifier;
                    this.pageStyleIdentifier = value;
                    this.OnModified("PageStyleIdentifier", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Page setting is default or not.
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsDefault
        {
            get
            {
                return this.isDefault;
            }

            set
            {
                if (this.isDefault != value)
                {
                    bool oldValue = this.isDefault;
                    this.isDefault = value;
                    // IsDefault, PageStyleIdentifier and PageFileName pass an extra true to
                    // OnModified, which PageStyleContent does not.
                    this.OnModified("IsDefault", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the page can be deleted .
        /// </summary>
        [DataMember]
        public bool CanDelete { get; set; }

        /// <summary>
        /// Gets or sets the page file name.
        /// </summary>
        [DataMember]
        [Persistent]
        public string PageFileName
        {
            get
            {
                return this.pageFileName;
            }

            set
            {
                if (!string.Equals(this.pageFileName, value, StringComparison.Ordinal))
                {
                    string oldValue = this.pageFileName;
                    this.pageFileName = value;
                    this.OnModified("PageFileName", value, oldValue, true);
                }
            }
        }
        #endregion

        #region IProjectItem
        /// <summary>
        /// Evict the entity from the data provider. The entity should not do anything besides clean up.
        /// </summary>
        public override void Evict()
        {
            // The local content is deleted before the base eviction, while the reference is still
            // available.
            DomainRoot.DeleteLocalContent(this.PageStyleContent);
            base.Evict();
        }
        #endregion

        internal NodeItem CreateExportHierarchy()
        {
            NodeItem result;
            result = new NodeItem(this) { TypeId = ProcessExpert.FoundationUtils.TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)) };
            result.Identifier = this.PageStyleIdentifier;
            // These two styles can never be selected in the export tree; the comparison is exact
            // and case-sensitive.
            if (this.PageStyleIdentifier == "Classic Template" || this.PageStyleIdentifier == "Situational Awareness")
            {
                result.IsSelectionEnable = false;
            }

            result.Description = this.Description;
            return result;
        }
    }
}
