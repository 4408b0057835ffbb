using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.CanvasFoundation.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Defines the pin view model
    /// </summary>
    public abstract class GraphPinViewModel : GraphMemberViewModel, IGraphBindingSourceProvider, IGraphBindingDestinationProvider, IDirectionableViewModel
    {
        /// <summary>
        /// Gets the model.
        /// </summary>
        public new Pin Model
        {
            get { return (Pin)base.Model; }
        }

        /// <summary>
        /// Gets Description.
        /// </summary>
        public override string Description
        {
            // Reads Description straight from the Pin model, replacing the base behaviour that
            // returns the identifier.
            get { return this.Model.Description; }
        }

        /// <summary>
        /// Gets the direction.
        /// </summary>
        public DirectionType Direction
        {
            get { return this.Model.Direction; }
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        public CanonicalType Type
        {
            get { return this.Model.Type; }
        }

        /// <summary>
        /// Gets the display information.
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                // A null or empty description selects the shorter two-argument format with type
                // and identifier only.
                if (!string.IsNullOrEmpty(this.Description))
                {
                    return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformationWithDescription, this.Type, this.Identifier, this.Description);
                }
                return string.Format(CultureInfo.InvariantCulture, Strings.MsgxDisplayInformation, this.Type, this.Identifier);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphPinViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="args">The arguments.</param>
        protected GraphPinViewModel(Pin model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
        }
    }
}
