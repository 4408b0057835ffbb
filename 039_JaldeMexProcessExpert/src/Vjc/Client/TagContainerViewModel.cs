/*
 * Provides the explorer node for a tag container, exposing its scan time, number, protocol and
 * first IO device. Writable properties go through UpdateProperty with the TextUpdate environment
 * only when the value differs, so assigning the current value issues no update. Facet reordering
 * is enabled, deletion is always offered and allowed, and help maps to a fixed key.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using System.Linq;
    using Project = JaldeMex.ProcessExpert.Vjc.Project;
    using ProjectWorkArea.Explorer;
    using ClientEssentials.UIFramework;
    using FoundationEssentials.Commands;
    using Resources;

    public class TagContainerViewModel : VjcContainerViewModel
    {
        private readonly Project.TagContainer tagContainer;
        public TagContainerViewModel(Project.TagContainer model, ProjectTreeItemViewModel parent, IViewFrame frame)
        : base(model, parent, frame)
        {
            tagContainer = model;
            AllowFacetReorder = true;
        }

        public int ScanTime
        {
            get
            {
                return this.tagContainer.ScanTime; 
            }

            set
            {
                // When the value is unchanged, no update command is issued. For example, setting
                // 100 when ScanTime is already 100 does nothing.
                if (this.tagContainer.ScanTime != value)
                {
                   this.UpdateProperty(() => ScanTime, CommandInvokingEnvironments.TextUpdate, value);
                }
            }
        }

        /// <summary>
        /// Read-only here; it is only taken from the model.
        /// </summary>
        public int Number
        {
            get
            {
                return this.tagContainer.Number;
            }
        }

        public string Protocol
        {
            get
            {
                return this.tagContainer.Protocol;
            }

            set
            {
                // String inequality is ordinal and case-sensitive, so "Modbus" to "MODBUS" counts
                // as a change.
                if (this.tagContainer.Protocol != value)
                {
                    this.UpdateProperty(() => Protocol, CommandInvokingEnvironments.TextUpdate, value);
                }
            }
        }

        public string IoDevice
        {
            get
            {
                // Returns an empty string when the container has no devices. Otherwise it returns
                // the first device's identifier, and any further devices are not shown.
                if (!tagContainer.IoDevices.Any())
                {
                    return string.Empty;
                }

                return this.tagContainer.IoDevices.First().Identifier;
            }

        }

        public override string DisplayTypeName
        {
            get
            {
                return VjcTextResources.TagContainer;
            }
        }

        /// <summary>
        /// No checks are made on the container's contents: the confirmation is always visible and
        /// deletion always permitted.
        /// </summary>
        public override DeleteConfirmationData CanDelete()
        {
            var variableDD = new DeleteConfirmationData();
            variableDD.IsVisible = true;
            variableDD.CanDelete = true;
            return variableDD;
        }

        /// <summary>
        /// Gets the <see cref="HelpContext"/> of the specified item.
        /// </summary>
        /// <param name="item">The contextual help item to retrieve the help context from.</param>
        /// <param name="invokeContext">The context from which help is invoked</param>
        /// <returns>The retrieved <see cref="HelpContext"/> for the specified item if successful,
        /// <c>null</c> otherwise.
        /// </returns>

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("PE.TagContainer", false, "");
        }
    }
}
