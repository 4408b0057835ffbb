using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Feedbacks;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    /// <summary>
    /// The view model to request user to select a template from a collection of Conflicting templates
    /// </summary>
    public class SelectTemplateViewModel : FeedbackRequestHandlerDialog
    {
        /// <summary>
        /// Gets the selectable templates.
        /// </summary>
        public List<ConflictTemplateItem> ConflictTemplates { get; private set; }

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
        /// Initializes a new instance of the <see cref="SelectTemplateViewModel"/> class.
        /// </summary>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        /// <param name="firstColumn">The column header 1.</param>
        /// <param name="secondColumn">The column header 2.</param>
        /// <param name="conflictList">The Conflict Templates.</param>
        public SelectTemplateViewModel(FeedbackRequestContext feedbackRequestContext, string firstColumn,
                                          string secondColumn, List<ConflictTemplateItem> conflictList)
            : base(feedbackRequestContext)
        {
            // Headers are stored as given; null is not checked.
            FirstColumnHeader = firstColumn;
            SecondColumnHeader = secondColumn;
            // The conflict list is kept by reference, not copied.
            ConflictTemplates = conflictList;
            // Sorting is offered only with two or more conflicting templates; a null list throws
            // here.
            SortingAllowed = ConflictTemplates.Count > 1;
        }
    }
}
