using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using System;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Project-package record for one page style setting. Holds its flags, page file name and
    /// content so they can be written, read back and merged into another project.
    /// </summary>
    public class PageStyleRecord : ProjectItemRecord
    {
        /// <summary>
        /// Get Page Style Content
        /// </summary>
        public Repository.LocalProjectContent Content { get; private set; }

        /// <summary>
        /// Get is Default Page Style
        /// </summary>
        public bool IsDefault { get; private set; }

        /// <summary>
        /// Get Page Style File Name
        /// </summary>
        public string PageFileName { get; private set; }

        #region Constructors

        /// <summary>
        /// PageStyleIdentifier is copied over whatever identifier the base constructor set, so a
        /// page style's identity is its page style identifier.
        /// </summary>
        public PageStyleRecord(PageStyleSetting pageStyle)
            : base(pageStyle)
        {
            //PageStyleIdentifier is same as Identifier.
            this.Identifier = pageStyle.PageStyleIdentifier;
            this.Content = pageStyle.PageStyleContent;
            this.IsDefault = pageStyle.IsDefault;
            this.PageFileName = pageStyle.PageFileName;
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Order matters: Read takes the base fields, IsDefault, PageFileName and the Files
        /// fragment in this same order.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("IsDefault", this.IsDefault);
            writer.Write("PageFileName", this.PageFileName);
            //PageStyle Files are already exported during the export of Project Library. So no need export it again.
            //If the PageStyle has same identifier like Situational Awareness and Classic Template that installed by VJC, we should not export it.
            //VJC will use the local VJC Package file when import.
            if (this.Identifier == "Classic Template"
                || this.Identifier == "Situational Awareness")
            {
                // The two built-in styles get an empty content fragment under their real
                // signature, so the package stays small and Import uses the copy already in the
                // target project.
                writer.WriteFragment<Repository.LocalProjectContent>("Files", Value.Format(this.Content.Signature), new Repository.LocalProjectContent());
            }
            else
            {
                writer.WriteFragment<Repository.LocalProjectContent>("Files", Value.Format(this.Content.Signature), this.Content);
            }
        }

        /// <summary>
        /// Must mirror Write field by field. The fragment signature has to parse as a Guid, and its
        /// text form names the content stream to open.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            this.IsDefault = reader.Read<bool>("IsDefault");
            this.PageFileName = reader.Read<string>("PageFileName");
            var fragment = reader.ReadFragment<Repository.LocalProjectContent>("Files");
            this.Content = fragment.OpenStream(Value.Parse<Guid>(fragment.Signature).ToString());
        }

        #endregion Serialization

        #region Import

        /// <summary>
        /// Merges this style into the project. An existing style with the same identifier is left
        /// alone unless action is "Create", in which case a copy is added under a new identifier.
        /// </summary>
        internal void Import(VjcProject vjcProject, string action = null)
        {
            //These two PageStyles are with same Identifier as the default PageStyles installed by VJC. When Import,
            //we use the local ones, so that we don't need export too much and get a small VJCLP file.
            if (this.Identifier == "Classic Template"
                || this.Identifier == "Situational Awareness")
            {
                // For a built-in style, only IsDefault and Description are taken from the package,
                // since its content was never written. If the project lacks it, the general path
                // below runs instead.
                var pageStyle = vjcProject.PageStyleSettings.FirstOrDefault(s => s.PageStyleIdentifier == this.Identifier);
                if (pageStyle != null)
                {
                    pageStyle.IsDefault = this.IsDefault;
                    pageStyle.Description = this.Description;
                    return;
                }
            }

            // Identifier comparison is ordinal and case-sensitive.
            var pageStyleMatch = vjcProject.PageStyleSettings.FirstOrDefault(s => s.PageStyleIdentifier == this.Identifier);
            if (pageStyleMatch == null)
            {
                pageStyleMatch = (PageStyleSetting)vjcProject.Create(typeof(PageStyleSetting), this.Identifier, false);
                pageStyleMatch.Description = this.Description;
                pageStyleMatch.PageStyleContent = this.Content;
                pageStyleMatch.PageFileName = this.PageFileName;
                pageStyleMatch.IsDefault = this.IsDefault;
                pageStyleMatch.Description = this.Description;
                vjcProject.PageStyleSettings.Add(pageStyleMatch);
            }
            else
            {//Same identifier PageStyle already exits in new project.
                // Import -> Create -> All PageStyle will be created with new Identifier, since PageStyleSetting cannot be overwritten
                if (action != null && action == "Create")
                {
                    // The copy is never made the default, so adding it cannot give the project a
                    // second default style.
                    var uniqueIdentifier = GetUniqueIdentifier(vjcProject);
                    pageStyleMatch = (PageStyleSetting)vjcProject.Create(typeof(PageStyleSetting), uniqueIdentifier, false);
                    pageStyleMatch.Description = this.Description;
                    pageStyleMatch.PageStyleContent = this.Content;
                    pageStyleMatch.PageFileName = this.PageFileName;
                    pageStyleMatch.IsDefault = false;
                    vjcProject.PageStyleSettings.Add(pageStyleMatch);
                }
            }
        }

        /// <summary>
        /// Appends or bumps a trailing "_N" until no style has the identifier. For example, "Pump"
        /// taken gives "Pump_1"; "Pump_3" taken gives "Pump_4". Any exception falls back to the
        /// identifier plus a timestamp.
        /// </summary>
        private string GetUniqueIdentifier(VjcProject project )
        {
            string existingIdntifier = null;
            try
            {
                var existingPageStyle = project.PageStyleSettings.FirstOrDefault(s => s.PageStyleIdentifier == this.Identifier);
                existingIdntifier = existingPageStyle.PageStyleIdentifier;

                    int maxSequenceNumber = 0;
                while (project.PageStyleSettings.Any(s => s.PageStyleIdentifier == existingIdntifier))
                {
                    bool isNewIdentifier = true;
                    int adjustmentLength = 0;
                    // Only the last underscore token is checked, and it counts only if it parses
                    // to a number greater than zero. "Pump_0" therefore becomes "Pump_0_1".
                    string[] tokensInIdentifier = existingIdntifier.Split('_');
                    if (tokensInIdentifier.Count() > 1)
                    {
                        int lastPossibleSequenceNumber = tokensInIdentifier.Count() - 1;
                        int temp = -1;
                        int.TryParse(tokensInIdentifier.ElementAt(lastPossibleSequenceNumber), out temp);
                        if (temp > 0)
                        {
                            isNewIdentifier = false;
                        }
        
                        if ((temp > maxSequenceNumber) && !isNewIdentifier)//To get last best sequence. e.g There are identifiers , "PageStyle_1" and "PageStyle_9" and we need the latest sequence identifier "PageStyle_9"
                        {
                            adjustmentLength = tokensInIdentifier.ElementAt(lastPossibleSequenceNumber).Length;
                            maxSequenceNumber = temp;
                        }
                    }
                    if (isNewIdentifier)
                    {
                        existingIdntifier = existingIdntifier + "_" + (maxSequenceNumber + 1);
                    }
                    else
                    {
                        // Cuts off the old numeric suffix by its length and keeps the underscore
                        // before it.
                        string updatedIdentifier = existingIdntifier.Remove(existingIdntifier.Length - adjustmentLength);
                        existingIdntifier = updatedIdentifier + (maxSequenceNumber + 1);
                    }
                }
            }
            catch 
            {
                // Uses "hh", a 12-hour clock, so morning and evening runs can produce the same
                // value.
                existingIdntifier = this.Identifier + "_" + DateTime.Now.ToString("yyyyMMddhhmmss");
            }
            return existingIdntifier;
        }

        /// <summary>
        /// Builds the tree node shown for this style in the import selection.
        /// </summary>
        internal NodeItem CreateImportHierarchy()
        {
            var result = new NodeItem(this)
            {
                TypeId = TypeCache.Current.GetEntityTypeId(typeof(PageStyleSetting)),
            };
            // Page style settings are not editable, they are part of the installation
            if (this.Identifier == "Classic Template"
                || this.Identifier == "Situational Awareness")
            {
                result.IsSelectionEnable = false;
            }

            return result;
        }

        #endregion
    }

}
