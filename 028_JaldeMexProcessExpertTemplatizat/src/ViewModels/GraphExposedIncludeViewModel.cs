using System;
using System.Collections.Generic;
using System.Globalization;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{

    /// <summary>
    /// Represents a view model of a <see cref="ExposedInclude">ExposedInclude</see>.
    /// </summary>
    public class GraphExposedIncludeViewModel : GraphComplexViewModel, IIncluded, IBaseTemplateProvider
    {
        #region Public Properties

        /// <summary>
        /// Gets the element data entity.
        /// </summary>
        public new ExposedInclude Model => (ExposedInclude)base.Model;

        /// <summary>
        /// Gets the informative message.
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                // Assumes the target chain is loaded, since a null target would throw while
                // building the tooltip.
                string temp = string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Target.Target.Identifier, Model.Target.Target.Version);
                // The description is shown only when it is non-empty, so an empty description
                // gives the shorter message format.
                return !string.IsNullOrEmpty(Description) ? string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, temp, Identifier, Description) : string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, temp, Identifier);
            }
        }
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GraphExposedIncludeViewModel class.
        /// </summary>
        /// <param name="model">The element data entity.</param>
        /// <param name="frame">The frame in which run the application.</param>
        /// <param name="args">The collection of opened views.</param>
        public GraphExposedIncludeViewModel(ExposedInclude model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
        }
        #endregion Constructors

        #region Protected Methods

        /// <summary>
        /// Initializes the ports for this connector.
        /// </summary>
        protected override void InitializePorts()
        {
            // The base ports have to exist before edge creation can be turned off on them.
            base.InitializePorts();
            // Both sides refuse new edges, so an exposed include can never be the start of a
            // binding drawn by the user.
            RightPort.AllowEdgeCreation = false;
            LeftPort.AllowEdgeCreation = false;
        }
        #endregion Protected Methods

        #region Methods

        /// <summary>
        /// Gets the incompatible ports with the specified source port for a exposed include graph member view model.
        /// </summary>
        /// <param name="source">The source port.</param>
        /// <returns>The incompatible ports list.</returns>
        public override List<DefaultPort> GetIncompatiblePorts(DefaultPort source)
        {
            // Both own ports are reported as incompatible whatever the source, so nothing can
            // connect to an include.
            return new List<DefaultPort> { RightPort, LeftPort };
        }
        #endregion Methods

        #region IBaseTemplateProvider Members

        /// <summary>
        /// Gets the target base template.
        /// </summary>
        /// <returns>The target base template.</returns>
        public BaseTemplate GetTargetBaseTemplate()
        {
            return Model.Target.Target;
        }
        #endregion IBaseTemplateProvider Members
    }
}
