/*
 * Drives a template-update dialog: it asynchronously queries an update catalog for the model,
 * turns each catalog Template element into a template view model, and puts the template named by
 * the catalog's Update element in front of the user. Version and state choices made in the dialog
 * are pushed to every loaded template. Confirming rebuilds a catalog from those view models and
 * sends it as an UpdateTemplate command, whose callback reports failure and closes the dialog.
 * Between a successful load and cleanup (or the first end-of-creation notice), the instance is
 * subscribed to template-creation notifications and warns the user when creation for this session
 * ends.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using System.Xml.XPath;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities.MVVM;

using MessageBoxImage = System.Windows.MessageBoxImage;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
	/// <summary>
	/// View model for the dialog to update templates.
	/// </summary>
	public class UpdateDialogViewModel : BaseUpdateTemplateDialogViewModel, IContextualHelpProvider, INotifiable
	{
		/// <summary>
		/// One view model per template ID, shared between a template's own Template element and
		/// every Dependencies list naming it, so a dependency met before its element is later
		/// filled in rather than duplicated.
		/// </summary>
		private readonly Dictionary<string, UpdateBaseTemplateViewModel> map = new Dictionary<string, UpdateBaseTemplateViewModel>();
		/// <summary>
		/// Every template built from the loaded catalog; all strategy and state setters and the
		/// outgoing catalog iterate this list.
		/// </summary>
		private List<UpdateBaseTemplateViewModel> allTemplates = new List<UpdateBaseTemplateViewModel>();
		private readonly ObservableCollection<UpdateWrapBaseTemplateViewModel> items = new ObservableCollection<UpdateWrapBaseTemplateViewModel>();
		/// <summary>
		/// The template whose ID equals the catalog's Update element value; null until LoadCatalog
		/// finds it.
		/// </summary>
		private UpdateBaseTemplateViewModel owner;
		private RelayCommand loadedCommand;
		private bool cancelDefault;
		private UpdateStateStrategy currentTemplateStateStrategy;
		private UpdateVersionStrategy newTemplateVersionStrategy = UpdateVersionStrategy.NewBuild;
		private StateType newTemplateState = StateType.Available;

		/// <summary>
		/// Initializes a new instance of the <see cref="UpdateDialogViewModel"/> class.
		/// </summary>
		/// <param name="model">Associated target.</param>
		/// <param name="frame">Associated <see cref="IViewFrame"/>.</param>
		public UpdateDialogViewModel(object model, IViewFrame frame, IModalDialogFeedback dialog)
			: base(model, frame, dialog)
		{
			// The dialog is expected to start locked while the catalog query runs; LoadCatalog
			// clears IsLock only when the catalog is usable.
			LockMessage = Strings.MsgxRetrievingInformation;
			Description = Strings.MsgxUpdatexTemplateDialog;
			// The query is asynchronous, so the templates and owner are only available once
			// LoadCatalog runs.
			this.GetOriginalCatalog();
		}

		/// <summary>
		/// Gets the loaded command.
		/// </summary>
		public ICommand LoadedCommand
		{
			// Created on first access and reused; executing it makes Cancel the default button.
			get { return this.loadedCommand ?? (loadedCommand = new RelayCommand(() => LoadedCommandExecute())); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether CancelIsdefault.
		/// </summary>
		public bool CancelIsdefault
		{
			get
			{
				return cancelDefault;
			}

			set
			{
				// Raises the change only when the value differs, unlike the strategy setters
				// below, which always raise.
				if (value != cancelDefault)
				{
					this.cancelDefault = value;
					RaiseViewModelPropertyChanged(() => CancelIsdefault);
				}
			}
		}

		/// <summary>
		/// Gets or sets the current state strategy.
		/// </summary>
		public override UpdateStateStrategy CurrentTemplateStateStrategy
		{
			get { return this.currentTemplateStateStrategy; }
			set
			{
				this.currentTemplateStateStrategy = value;

				// UpdateInProcess stays true while every template is switched, then is cleared
				// before the change is announced.
				UpdateInProcess = true;

				foreach (var item in this.allTemplates)
				{
					item.SetState(value);
				}

				UpdateInProcess = false;

				RaiseViewModelPropertyChanged(() => CurrentTemplateStateStrategy);
			}
		}

		/// <summary>
		/// Gets or sets the version strategy for the templates to update.
		/// </summary>
		public override UpdateVersionStrategy NewTemplateVersionStrategy
		{
			get { return this.newTemplateVersionStrategy; }
			set
			{
				this.newTemplateVersionStrategy = value;

				UpdateInProcess = true;

				foreach (var item in this.allTemplates)
				{
					item.SetNewVersion(value);
				}

				UpdateInProcess = false;

				RaiseViewModelPropertyChanged(() => NewTemplateVersionStrategy);
			}
		}

		/// <summary>
		/// Gets or sets the state for the templates to update.
		/// </summary>
		public StateType NewTemplateState
		{
			get { return this.newTemplateState; }

			set
			{
				this.newTemplateState = value;
				// Unlike the two strategy setters, this propagation does not toggle
				// UpdateInProcess.
				foreach (var item in this.allTemplates)
				{
					item.SetNewTemplateState(value);
				}

				RaiseViewModelPropertyChanged(() => NewTemplateState);
			}
		}

		/// <summary>
		/// Gets the collection of templates to update from this instance.
		/// </summary>
		public ObservableCollection<UpdateWrapBaseTemplateViewModel> Items
		{
			get { return this.items; }
		}

		private void LoadedCommandExecute()
		{
			CancelIsdefault = true;
		}

		private void LoadCatalog(XElement catalog, object[] args)
		{
			// A catalog with no child elements leaves the dialog as it is, still showing the lock
			// message.
			if (!catalog.HasElements)
			{
				return;
			}

			UpdateInProcess = true;

			this.allTemplates = this.LoadTemplates(catalog);
			this.owner =
				this.allTemplates.FirstOrDefault(
					b => b.Id == XCatalog.TryGetValue(catalog, "Update"));
			// Nothing to do when the owner is absent or every template already matches its new
			// version; the user is told and the dialog closes with Cancel.
			if (this.owner == null || this.allTemplates.All(t => t.Status == CatalogItemStatus.Exist))
			{
				Context.ShowMessageBlockingAll(Strings.MsgxUpdatexAlreadyUpdated, new MessageDialog { CommandHeader = Strings.LxUpdate, AssociatedTargets = new List<object> { Model } }, MessageBoxButton.OK, MessageBoxImage.Information);
				Close(MessageBoxResult.Cancel);
				return;
			}

			// Only the owner is wrapped into Items; other templates are reachable through its
			// dependencies.
			if (this.owner.Status != CatalogItemStatus.Exist)
			{
				Items.Add(this.owner.RegisterWrap());
			}

			UpdateInProcess = false;

			IsLock = false;

			// Subscribing here, only after a usable catalog, means Notify is never called for
			// catalogs that closed early.
			ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<TemplateCreationNotification>(this);
		}

		private void GetOriginalCatalog()
		{
			Context.Query<XElement>(new GetUpdateTemplateCatalog { Target = Model }, LoadCatalog);
		}

		private XElement GetDefinedCatalog()
		{
			var catalog = new XElement("Catalog");
			var templates = new XElement("Templates");
			foreach (var item in this.allTemplates)
			{
				templates.Add(item.ToCatalogElement());
			}

			catalog.Add(templates);

			// Written back in the same Update element that LoadCatalog read, so the server can
			// identify the owner again.
			catalog.Add(new XElement("Update", this.owner.Id));
			return catalog;
		}

		private List<UpdateBaseTemplateViewModel> LoadTemplates(XElement xmlCatalog)
		{
			// Each Template child under Templates becomes one view model, in document order.
			return xmlCatalog.XPathSelectElements("Templates/Template").Select(this.CreateTemplateViewModel).ToList();
		}

		private UpdateBaseTemplateViewModel CreateTemplateViewModel(XElement xmlElement)
		{
			var id = XCatalog.GetAttributeValue(xmlElement, "ID");
			UpdateBaseTemplateViewModel templateViewModel;
			// Reuses a placeholder created earlier as another template's dependency, so existing
			// dependency links point at the now-filled object.
			if (this.map.ContainsKey(id))
			{
				templateViewModel = this.map[id];
			}
			else
			{
				templateViewModel = new UpdateBaseTemplateViewModel(this);
				this.map.Add(id, templateViewModel);
			}

			templateViewModel.Attributes = XCatalog.GetAttributes(xmlElement);
			templateViewModel.NameToShow = XCatalog.GetValue(xmlElement, "Identifier");
			templateViewModel.Id = id;
			templateViewModel.Version = XCatalog.GetValue(xmlElement, "Version");
			templateViewModel.NewVersion = XCatalog.TryGetValue(xmlElement, "NewVersion");
			templateViewModel.NewBuildVersion = XCatalog.TryGetAttributeValue(xmlElement, "NewBuildVersion");
			templateViewModel.NewMajorVersion = XCatalog.TryGetAttributeValue(xmlElement, "NewMajorVersion");
			templateViewModel.NewMinorVersion = XCatalog.TryGetAttributeValue(xmlElement, "NewMinorVersion");
			templateViewModel.SetClassName(XCatalog.GetValue(xmlElement, "Class"));
			templateViewModel.Description = XCatalog.TryGetValue(xmlElement, "Description");
			templateViewModel.TemplateState = XCatalog.TryGetValue(xmlElement, "State");
			templateViewModel.Signature = XCatalog.GetValue(xmlElement, "Signature");
			StateType state;
			// A missing or unparsable State falls back to Redacted.
			if (!Enum.TryParse(XCatalog.TryGetValue(xmlElement, "State"), out state))
			{
				state = StateType.Redacted;
			}

			templateViewModel.State = state;
			// Exist="true" with Version "1.0" and NewVersion "1.1" gives Different; NewVersion
			// equal or empty gives Exist; no Exist attribute or "false" gives Missing.
			// Boolean.Parse throws on any Exist value other than true or false.
			templateViewModel.Status =
				templateViewModel.Attributes.ContainsKey("Exist") && Boolean.Parse(templateViewModel.Attributes["Exist"]) ?
					templateViewModel.Version == templateViewModel.NewVersion || String.IsNullOrEmpty(templateViewModel.NewVersion) ? CatalogItemStatus.Exist : CatalogItemStatus.Different :
						CatalogItemStatus.Missing;

			var dependencies = XCatalog.TryGetValue(xmlElement, "Dependencies");
			if (!String.IsNullOrEmpty(dependencies))
			{
				// Entries are split on commas only, with no trimming, so each entry must match a
				// template ID exactly.
				foreach (var item in dependencies.Split(','))
				{
					UpdateBaseTemplateViewModel dependency;
					if (this.map.ContainsKey(item))
					{
						dependency = this.map[item];
					}
					else
					{
						dependency = new UpdateBaseTemplateViewModel(this);
						this.map.Add(item, dependency);
					}

					templateViewModel.AddDependency(dependency);
				}
			}

			return templateViewModel;
		}

		/// <summary>
		/// Executes an action of <see cref="IInteractionViewModel"/>
		/// </summary>
		/// <param name="args">The arguments associated with the <see cref="IInteractionViewModel.ExecuteActionCommand"/>.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		protected override void ActionExecuted(object args)
		{
			// The action argument is compared by its string form, so only an argument whose
			// ToString is "Cancel" closes the dialog here.
			var cancel = MessageBoxResult.Cancel.ToString();

			// ReSharper disable PossibleNullReferenceException
			if (cancel == args.ToString())
			{
				this.Close();
				return;
			}

			var nameValidation = string.Empty;
			// Only the first template that will change, has a "$" in its name and depends on a
			// template that does not already exist is checked.
			var templateWithNoExist =
				allTemplates.FirstOrDefault(
					a =>
					a.Status != CatalogItemStatus.Exist && a.NameToShow.Contains("$")
					&& a.Dependencies.Any(d => !(d.Status == CatalogItemStatus.Exist)));
			var templateToValidateIdentifier = templateWithNoExist != null ? templateWithNoExist.NameToShow : null;
			// A rejected name shows the validation message and returns with the dialog still open
			// and unlocked.
			if (!string.IsNullOrEmpty(templateToValidateIdentifier)
				&& !Helper.CanUseDollarWithTemplate(templateToValidateIdentifier, out nameValidation))
			{
				Context.ShowMessageBlockingAll(string.Format(CultureInfo.CurrentCulture, nameValidation), new MessageDialog { CommandHeader = TextResources.LabelError, AssociatedTargets = new List<object> { Model } }, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			// Locking before the command runs shows progress naming the owner's current and new
			// versions.
			IsLock = true;
			LockMessage = String.Format(CultureInfo.CurrentCulture, Strings.MsgxUpdateTemplateProcess, this.owner.NameToShow, this.owner.Version, this.owner.NewVersion);

			var autoDeferred = Helper.GetAutoDeferredSettings();
			var command = new UpdateTemplate
			{
				Target = Model,
				Catalog = GetDefinedCatalog(),
				isAutoDeferred = autoDeferred
			};

			// ReSharper restore PossibleNullReferenceException
			Context.Execute(command, UpdateExecuted);
		}

		/// <summary>
		/// Runs as the UpdateTemplate callback; the dialog closes whether or not the update
		/// succeeded.
		/// </summary>
		private void UpdateExecuted(CommandInvocation result, object[] e)
		{
			// ReSharper disable PossibleNullReferenceException
			if (result != null && result.Result != null && !result.Result.IsSuccess)
			{
				var key = string.Empty;
				// The graphic resource key is attached to the error only when the model is a
				// BaseTemplate with a graphic design; otherwise it stays empty.
				var template = Model as BaseTemplate;
				if (template != null)
				{
					GraphicDesign design = Context.GetGraphicDesign(template);
					if (design != null)
					{
						key = design.GraphicResourceKey;
					}
				}

				// ReSharper restore PossibleNullReferenceException
				var message = string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, this.owner.NameToShow, this.owner.Version, TextResources.LabelError);

				TemplatizationContext.Error(this, message, result.Result.ReasonForFailure, key);
			}

			Close();
		}

		/// <summary>
		/// Clears the shared template state before base cleanup, then drops the notification
		/// subscription added in LoadCatalog.
		/// </summary>
		protected override void CleanUpmanagedResources()
		{
			this.map.Clear();
			this.allTemplates.Clear();
			this.items.Clear();

			base.CleanUpmanagedResources();

			ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
		}

		public void Notify(NotificationItemBase message)
		{
			var templateCreated = message as TemplateCreationNotification;
			// Only end-of-creation notices for this client's own session are acted on.
			if (templateCreated != null && templateCreated.SessionID == ClientContext.Instance.Host.CommunicationObject.Session.SessionId
				&& templateCreated.Action == TemplateAction.End)
			{
				// The message box and unsubscribe are queued on the application dispatcher rather
				// than run on the notifying thread.
				Application.Current.Dispatcher.BeginInvoke((Action)(() =>
				{
					ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Context.ViewFrame, templateCreated.Warning, Strings.TemplateCountWarning, "Library", MessageBoxButton.OK, MessageBoxImage.Warning);
					// Unsubscribing after the first matching notice means the warning is shown
					// once.
					ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
				}));
			}
		}

		public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return new HelpContext("GT.TemplateUpdateDialog", false, ""); 
		}

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			// Handles help requests that carry no specific help item, answering them with the
			// dialog-level context above.
			return item.HelpItem == null;
		}
	}
}
