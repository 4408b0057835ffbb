using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    /// <summary>
    /// Non-root tree element, such as a group node or a variable. Through this dialog it can only
    /// receive alarm and trend tags.
    /// </summary>
    public class VjcDataFacetElementViewModel : VjcDataFacetElementViewModelBase
    {
        /// <summary>
        /// The supported tags
        /// </summary>
        private List<string> supportedTags = new List<string>()
        {
            VjcTemplatizationTexts.AdvancedAlarm, VjcTemplatizationTexts.DigitalAlarm, VjcTemplatizationTexts.TrendTag
        };

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcDataFacetElementViewModel" /> class.
        /// </summary>
        /// <param name="name">The name of the data element.</param>
        /// <param name="type">The type of the data element.</param>
        /// <param name="isDefaultAdd">If set to <c>true</c>, the data element is default added.</param>
        /// <param name="owner">The view model.</param>
        /// <param name="parent">The parent data element.</param>
        /// <param name="frame">The ViewFrame.</param>
        public VjcDataFacetElementViewModel(string name, string type, bool isDefaultAdd, DataFacetWizardPageViewModel owner, VjcDataFacetElementViewModelBase parent, IViewFrame frame)
            : base(name, type, isDefaultAdd, owner, parent, frame)
        {
        }

        /// <summary>
        /// Adds tag
        /// </summary>
        protected override void AddTag()
        {
            this.ShowAddTagDialog(this.supportedTags);
        }
    }
}
