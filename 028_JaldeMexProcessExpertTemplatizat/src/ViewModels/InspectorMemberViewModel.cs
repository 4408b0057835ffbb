namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.Common.CommandInformation;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

    /// <summary>
    /// Represent an InspectorMemberViewModel in the inspector
    /// </summary>
    public abstract class InspectorMemberViewModel : InspectorModelViewModel
    {
        #region Properties

        /// <summary>
        /// Gets the model assoriated to this View Model.
        /// </summary>
        /// <value>The model.</value>
        public new Member Model
        {
            // Casts the base model to Member. The constructor only accepts a Member, so this cast
            // holds.
            get { return (Member)base.Model; }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>Gets the identifier name.</value>
        public string Identifier
        { 
            get { return this.Model.Identifier; }
        }

        /// <summary>
        /// The inspector header detail for any member is its identifier.
        /// </summary>
        public override string HeaderDetail
        {
            get { return Identifier; }
        }
        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorMemberViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        protected InspectorMemberViewModel(Member model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
