namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using ProcessExpert.ClientEssentials.UIFramework;
    using Data;
    using Templatization;
    using Core.Enums;

    /// <summary>
    /// Represents a composite viewmodel.
    /// </summary>
    public class CompositeViewModel : TemplateViewModel
    {
        #region Properties 

        /// <summary>
        /// Gets the Model represented by this instance.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        public new Composite Model
        {
            get { return (Composite)base.Model; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeViewModel" /> class.
        /// </summary>
        /// <param name="model">The model represented by this instance.</param>
        /// <param name="frame">The frame.</param>
        public CompositeViewModel(Composite model, IViewFrame frame)
            : base(model, frame)
        {
        }

        #endregion Constructors

        #region Methods

        /// <inheritdoc />
        public override bool CanCreateBindingFrom(GraphBindingCreationArgs args)
        {
            // Sources that are not exposed ports use the base rules unchanged.
            var exposedPort = args.Source as GraphExposedPortViewModel;
            if (exposedPort == null)
            {
                return base.CanCreateBindingFrom(args);
            }

            // Exploded ports cannot be connected as source as they are for internal containment
            if (exposedPort.Model.IsExploded)
            {
                return false;
            }

            // Content templates cannot bind from an exposed port whose target interface is a
            // signal. The cast assumes the target base template is an Interface.
            if (this.Model.Type == TemplateType.Content && ((Interface)exposedPort.GetTargetBaseTemplate()).Type == InterfaceType.Signal)
            {
                return false;
            }

            return true;
        }

        /// <inheritdoc />
        public override bool CanMove(Entity source, Entity target, out string invalidMessage)
        {
            // Moving onto a deferred target is always refused with a message, before the base
            // checks run.
            if (Helper.IsDeferred(target))
            {
                invalidMessage = Resources.Base.Strings.ColumnTargetIsDeferredErrorMessage;
                return false;
            }

            return base.CanMove(source, target, out invalidMessage);
        }

        /// <summary>
        /// Defines if provided exposedPort can be exploded.
        /// </summary>
        /// <param name="exposedPort">The exposed port to be validated.</param>
        /// <returns>Returns true if any ContextualInterface can bound using this exposed port.</returns>
        public bool CanExplode(IBaseTemplateProvider exposedPort)
        {
            // Same signal restriction as for bindings: content templates cannot explode signal
            // interface ports.
            if (this.Model.Type == TemplateType.Content && ((Interface)exposedPort.GetTargetBaseTemplate()).Type == InterfaceType.Signal)
            {
                return false;
            }

            return true;
        }

        #endregion Methods
    }
}
