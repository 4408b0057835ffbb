/*
 * Commands for the template catalog: context menus on references and base templates, keyboard
 * gestures, and menu items on the catalog dialog. Each details command takes its target's Export,
 * casts it to CatalogDialogViewModel and calls Details on it. The Locations group builds one inner
 * command per reference of a base template, and each inner command opens details for its own
 * reference. The dialog commands read the dialog's state in Initialize to pick their icon, text or
 * checked mark, and toggle that state in Handle.
 */
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Catalog
{

	#pragma warning disable 1591

	/// <summary>
	/// Bound to both references and base templates, so PopulateGroup must resolve a base template
	/// from either target type.
	/// </summary>
	[CommandBinding(
		typeof(CatalogReferenceViewModel),
		triggers: CommandTriggers.ContextMenu,
		DisplayOrder = 10,
		DisplayCategory = 5)]
	[CommandBinding(
		typeof(CatalogBaseTemplateViewModel),
		triggers: CommandTriggers.ContextMenu,
		DisplayOrder = 10,
		DisplayCategory = 5)]
	public class CatalogLocationsCommand : CommandGroupWithoutFeedback
	{
		public override void Initialize()
		{
			base.Initialize();

			IconResourceKey = "IxTwsxListxLocations";
			DisplayName = Strings.Locations;
		}

		public override void PopulateGroup()
		{
			// A base template is used directly; otherwise the target must be a reference, and its
			// owning template is used, so a reference's menu lists every reference of that
			// template, itself included.
			var baseTemplate = Target as CatalogBaseTemplateViewModel ?? ((CatalogReferenceViewModel)Target).BaseTemplate;
			// The Select is lazy; the inner commands are created when the foreach enumerates them.
			// Each one shares the group's Target but acts on its own captured reference.
			var references = baseTemplate.References
				.Select((reference) => new CatalogReferenceLocationCommand(reference)
				{
					DisplayName = reference.FullPath,
					Target = Target,
					IsEnabled = true
				});

			foreach (var innerCommand in references)
				InnerCommands.Add(innerCommand);
		}
	}

	public class CatalogReferenceLocationCommand : Command
	{
		private readonly CatalogReferenceViewModel reference;

		public CatalogReferenceLocationCommand(CatalogReferenceViewModel reference)
		{
			this.reference = reference;
		}

		public override void Initialize()
		{
			IconResourceKey = "IxTwsxLocation";
		}

		/// <summary>
		/// Acts on the reference captured at construction rather than on Target.
		/// </summary>
		protected override void Handle()
		{
			( (CatalogDialogViewModel)reference.Export ).Details(reference);
		}
	}

	/// <summary>
	/// The Apps key opens the details for the selected reference.
	/// </summary>
	[CommandBinding(
		typeof(CatalogReferenceViewModel),
		triggers: CommandTriggers.KeyInputGesture)]
	[CommandBinding(
		typeof(CatalogReferenceViewModel),
		triggers: CommandTriggers.ContextMenu | CommandTriggers.Keyboard,
		DisplayOrder = 20,
		DisplayCategory = 10)]
	[KeyInputGestureBinding(
		KeyData.Apps)]
	public class CatalogReferenceDetailsCommand : Command
	{
		public override void Initialize()
		{
			IconResourceKey = "IxTwsxProperties";
			DisplayName = Strings.LxDetails;
		}

		protected override void Handle()
		{
			var reference = (CatalogReferenceViewModel)Target;

			( (CatalogDialogViewModel)reference.Export ).Details(reference);
		}
	}

	[CommandBinding(
		typeof(CatalogBaseTemplateViewModel),
		triggers: CommandTriggers.ContextMenu,
		DisplayOrder = 20,
		DisplayCategory = 10)]
	[CommandBinding(
		typeof(CatalogBaseTemplateViewModel),
		CommandTriggers.Keyboard,
		CommandInvokingEnvironments.Keyboard)]
	[KeyInputGestureBinding(
		KeyData.Apps)]
	[CommandBinding(
		typeof(CatalogBaseTemplateViewModel),
		CommandTriggers.KeyInputGesture,
		CommandInvokingEnvironments.Keyboard)]
	public class CatalogBaseTemplateDetailsCommand : Command
	{
		public override void Initialize()
		{
			IconResourceKey = "IxTwsxProperties";
			DisplayName = Strings.LxDetails;
		}

		protected override void Handle()
		{
			var template = (CatalogBaseTemplateViewModel)Target;

			( (CatalogDialogViewModel)template.Export ).Details(template);
		}
	}

	[CommandBinding(
		typeof(CatalogDialogViewModel),
		triggers: CommandTriggers.MenuItem,
		DisplayOrder = 20,
		DisplayCategory = 30)]
	public class CatalogDialogSwitchViewCommand : Command
	{
		public override void Initialize()
		{
			var dialog = (CatalogDialogViewModel)Target;
			// Offers the opposite view: while the tree is shown (IsTreeView true), the command
			// shows the list icon and the list message, and vice versa. Both values are read once,
			// at Initialize.
			IconResourceKey = dialog.IsTreeView ? "IxEditList" : "IxEditTree";
			AdditionalInfo = dialog.IsTreeView ? Strings.MsgxDisplayTemplatesList : Strings.MsgxDisplayItemsTree;
		}

		protected override void Handle()
		{
			( (CatalogDialogViewModel)Target ).SwitchView();
		}
	}

	[CommandBinding(
		typeof(CatalogDialogViewModel),
		triggers: CommandTriggers.MenuItem,
		DisplayOrder = 20,
		DisplayCategory = 10)]
	public class CatalogDialogShowDetailsCommand : Command
	{
		public override void Initialize()
		{
			var dialog = (CatalogDialogViewModel)Target;
			IconResourceKey = "IxDetailPane";
			// The checked mark mirrors ShowDetails as it is when Initialize runs.
			IsChecked = dialog.ShowDetails;
			AdditionalInfo = Strings.MsgxSwitchDetails;
		}

		protected override void Handle()
		{
			( (CatalogDialogViewModel)Target ).SwitchDetails();
		}
	}

	#pragma warning restore 1591

}
