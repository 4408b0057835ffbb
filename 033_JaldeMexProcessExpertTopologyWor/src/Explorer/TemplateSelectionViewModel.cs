using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// The view model to request user to select a template from a collection of templates
    /// </summary>
    public class TemplateSelectionViewModel : FeedbackRequestHandlerDialog
    {
        /// <summary>
        /// Gets the selectable templates.
        /// </summary>
        public IList<TemplateSelection> Selections { get; private set; }

        /// <summary>
        /// Gets the first column header.
        /// </summary>
        public string FirstColumnHeader { get; private set; }

        /// <summary>
        /// Gets the second column header.
        /// </summary>
        public string SecondColumnHeader { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the selections are allowed to be sorted or not.
        /// </summary>
        public bool SortingAllowed { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateSelectionViewModel"/> class.
        /// </summary>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        /// <param name="firstColumn">The column header 1.</param>
        /// <param name="secondColumn">The column header 2.</param>
        /// <param name="selection">The templates to select from.</param>
        public TemplateSelectionViewModel(FeedbackRequestContext feedbackRequestContext, string firstColumn,
                                          string secondColumn, IList<TemplateSelection> selection)
            : base(feedbackRequestContext)
        {
            // Headers are stored as given; null is not checked.
            FirstColumnHeader = firstColumn;
            SecondColumnHeader = secondColumn;
            // The list is kept by reference, so later changes by the caller show in the dialog.
            Selections = selection;
            // Sorting is offered only when there are at least two templates; a null list throws
            // here.
            SortingAllowed = Selections.Count > 1;
        }
    }
}
