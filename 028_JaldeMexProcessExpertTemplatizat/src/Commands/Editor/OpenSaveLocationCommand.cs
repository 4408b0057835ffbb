/*
 * Lets the user choose save locations for a template through a modal dialog. Handle builds a
 * SaveLocationViewModel from the consumer's current locations, shows it in a SaveLocationDialog
 * titled with the consumer's identifier and version, and on OK hands the models of the selected
 * locations back through UpdateLocation.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Browse for a template save location.
    /// </summary>
    [CommandBinding(typeof(ILocationConsumer), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = 0, DisplayOrder = 0)]
	public class OpenSaveLocationCommand : EditorMultiCommand
	{
        /// <summary>
        /// Initialize the command properties.
        /// </summary>
        public override void Initialize()
        {
            this.IconResourceKey = "IxTwsxOpenContainer";
            this.DisplayName = this.AdditionalInfo = Strings.BrowseForTemplateLocation;
        }

        /// <summary>
        /// Invoke the dialog to offer the possibility of selecting another save location or a new one.
        /// </summary>
        protected override void Handle()
        {
            var locationConsumer = (ILocationConsumer) this.Target;
            var saveLoc = new SaveLocationViewModel(locationConsumer.Locations, false, this.Context.ViewFrame);
            var baseTemplateContext = this.Context;
            // The title is formatted with the invariant culture, and the dialog is associated with
            // the editor's Original object.
            var dialog = new SaveLocationDialog(Strings.SelectTemplateLocation)
            {
                Title = string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, locationConsumer.Identifier, locationConsumer.Version),
                AssociatedTargets = new List<object>{this.Context.Editor.Original},
                DataContext = saveLoc
            };

            // Runs the dialog through the context and waits for its MessageBoxResult.
            var result =  baseTemplateContext.ShowDialogBlockingAll(dialog);
            // Any result other than OK leaves the consumer's locations unchanged.
            if (result == System.Windows.MessageBoxResult.OK)
            {
                // Select is deferred, so this sequence reads saveLoc.SelectedLocations only when
                // enumerated; it must be consumed before saveLoc is disposed on the next step.
                locationConsumer.UpdateLocation(saveLoc.SelectedLocations.Select(l => l.Model));
            }
			// Disposal follows both the OK and the cancel path.
			saveLoc.Dispose();
        }
    }
}
