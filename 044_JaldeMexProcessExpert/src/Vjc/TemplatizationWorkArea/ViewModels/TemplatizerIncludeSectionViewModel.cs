/*
 * Backs the dialog where the user picks where a genie is templatized to: a new include project, an
 * existing genie in a known include project, or an external project file. On construction it asks
 * the context for the include root, then queries each include project's catalog stream. From these
 * it collects project identifiers with versions and a flat list of project-to-"library/genie"
 * pairs. The chosen option decides which fields enable OK, and switching options clears every
 * field. Accepting a new project first asks the domain service whether it can be created and
 * closes only on success. The other paths close at once and report OK or Cancel to the dialog
 * owner.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using Microsoft.Win32;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
	public class TemplatizerIncludeSectionViewModel : ObservableViewModelBase, IContextualHelpProvider
	{
		/// <summary>
		/// Accepts only names free of the characters ^ &lt; &gt; : " / \ | ? * and the dot. For
		/// example, MyInclude passes while My.Include fails, and the empty string passes because
		/// the class may match zero characters.
		/// </summary>
		private readonly Regex regex = new Regex(@"^[^^<>:""/\\|?*.]*$");

		private IViewFrame ownerFrame;
		private GenieIncludeSelectionOptions selectedOption;
		private string selectedInclude = string.Empty;
		private Tuple<string, string> selectedGenie;
		private string selectedFile = string.Empty;
		private readonly IModalDialogFeedback dialog;
		private bool closeDialog;
		/// <summary>
		/// Pairs of include project identifier and version, filled from the include root and
		/// searched by file name in the browse handler.
		/// </summary>
		private List<Tuple<string, string>> globalIncludeProjects;
		private BaseTemplateEditorContext context;
		/// <summary>
		/// Each entry pairs an include project identifier with "library/genie". GetGenies fills it
		/// from the catalog query callbacks, and ListGeniesOfSelectedIncludeProject filters it.
		/// </summary>
		private List<Tuple<string, string>> includeGenieList;
		private List<Tuple<string, string>> genieList;
		private bool isOKEnabled;

		public GenieIncludeSelectionOptions SelectedOption
		{
			get
			{
				return this.selectedOption;
			}

			set
			{
				if (this.selectedOption != value)
				{
					this.selectedOption = value;
					// The field is assigned before ClearFields because ClearFields ends in calls
					// to SetOKEnabled, which reads SelectedOption; OK is therefore re-evaluated
					// against the new option.
					this.ClearFields();
					this.RaiseViewModelPropertyChanged("SelectedOption");
				}
			}
		}

		public bool CloseDialog
		{
			get
			{
				return this.closeDialog;
			}

			private set
			{
				if (this.closeDialog != value)
				{
					this.closeDialog = value;
					this.RaiseViewModelPropertyChanged("CloseDialog");
				}
			}
		}

		public RelayCommand CancelCommand
		{
			get
			{
				return new RelayCommand(this.CancelDialog);
			}
		}

		public RelayCommand OkCommand
		{
			get
			{
				return new RelayCommand(this.AcceptSelection);
			}
		}

		public RelayCommand<RoutedEventArgs> BrowseContentClickCommand { get; set; }

		public TemplatizerIncludeSectionViewModel(BaseTemplateEditorContext context, IViewFrame frame, IModalDialogFeedback dialogOwner)
		{
			this.context = context;
			this.ownerFrame = frame;
			this.dialog = dialogOwner;
			this.SelectedOption = GenieIncludeSelectionOptions.NewGenieNewProject;
			this.globalIncludeProjects = new List<Tuple<string, string>>();
			this.includeGenieList = new List<Tuple<string, string>>();
			this.GenieList = new List<Tuple<string, string>>();

			// The callback fans out into one catalog query per include project, so the genie list
			// is filled from those query callbacks.
			this.context.Execute(new GetIncludeRoot(), (invocation, arguments) => this.GetIncludeRootResult(invocation));
			this.BrowseContentClickCommand = new RelayCommand<RoutedEventArgs>(this.BrowseContentClickCommandHandler);
		}

		public string SelectedFile
		{
			get
			{
				return this.selectedFile;
			}
			set
			{
				this.SetOKEnabled();
				this.selectedFile = value;
				this.RaiseViewModelPropertyChanged("SelectedFile");
			}
		}

		internal void GetIncludeRootResult(CommandInvocation invocation)
		{
			ResultObject<Folder> folderResult = invocation.Result as ResultObject<Folder>;
			if (folderResult != null)
			{
				foreach (Content includeProject in folderResult.Result.Contents)
				{
					// Each iteration's callback tags its genies with that iteration's project
					// identifier.
					this.context.Query<System.IO.Stream>(new GetIncludeCatalog { Content = includeProject }, (stream, arguments) => this.GetGenies(stream, includeProject.Identifier));
					this.globalIncludeProjects.Add(new Tuple<string, string>(includeProject.Identifier, includeProject.Version));
				}

				// GlobalIncludes is computed on every read, so this notification is what makes the
				// view re-read the project names.
				this.RaiseViewModelPropertyChanged("GlobalIncludes");
			}
		}

		public string MessageText { get; set; } = string.Empty;

		private void GetGenies(Stream stream, string includeProject)
		{
			// The stream is closed right after loading. The root's Library elements and their
			// Genie children are each read by their Identifier attribute.
			var data = XDocument.Load(stream);
			stream.Close();
			if (data.Root != null && data.Root.Elements("Library").Any())
			{
				foreach (var item in data.Root.Elements("Library").OrderBy(i => i.Attribute("Identifier").Value))
				{
					var library = item.Attribute("Identifier").Value;
					foreach (var genie in item.Elements("Genie").OrderBy(i => i.Attribute("Identifier").Value).Select(genieElement => genieElement.Attribute("Identifier").Value).Select(genieName => genieName))
					{
						// Libraries and genies are added in identifier order; for example, project
						// P with library L and genie G gives (P, "L/G").
						this.includeGenieList.Add(new Tuple<string, string>(includeProject, string.Join("/", library, genie)));
					}
				}
			}
		}

		private void ListGeniesOfSelectedIncludeProject()
		{
			// ToList always produces a new list, so the reference check in GenieList always passes
			// and the change is always raised.
			this.GenieList = this.includeGenieList.Where(
							  x => x.Item1 == this.selectedInclude)
				.Select(x => this.GetTuple(x.Item2))
				.ToList();
		}

		private Tuple<string, string> GetTuple(string item)
		{
			// Reverses the join done in GetGenies: "L/G" becomes (L, G).
			var strings = item.Split('/');
			return new Tuple<string, string>(strings[0], strings[1]);
		}

		public List<string> GlobalIncludes
		{
			get
			{
				return this.globalIncludeProjects.Select(x => x.Item1).ToList();
			}
		}

		[RaisePropertyChanged]
		public List<Tuple<string, string>> GenieList
		{
			get
			{
				return this.genieList;
			}

			set
			{
				if (this.genieList != value)
				{
					this.genieList = value;
					this.RaiseViewModelPropertyChanged("GenieList");
				}
			}
		}

		/// <summary>
		/// IncludeProject and SelectedInclude share the selectedInclude field. This path validates
		/// the typed name and updates OK, while SelectedInclude drives the genie listing.
		/// </summary>
		public string IncludeProject
		{
			get
			{
				return this.selectedInclude;
			}

			set
			{
				this.selectedInclude = value;
				// Validate runs before SetOKEnabled so that HasErrors already reflects the new
				// name when OK is decided.
				this.Validate("IncludeProject", this.selectedInclude);
				this.SetOKEnabled();
				this.RaiseViewModelPropertyChanged("IncludeProject");
			}
		}

		public string SelectedInclude
		{
			get
			{
				return this.selectedInclude;
			}

			set
			{
				this.selectedInclude = value;
				// Only the existing-project option lists genies; the other options re-evaluate OK
				// directly.
				if (this.selectedOption == GenieIncludeSelectionOptions.ExistingGenieExistingProject)
				{
					this.ListGeniesOfSelectedIncludeProject();
				}
				else
				{
					this.SetOKEnabled();
				}

				if (string.IsNullOrEmpty(this.selectedInclude))
				{
					this.RaiseViewModelPropertyChanged("SelectedInclude");
				}
			}
		}

		public Tuple<string, string> SelectedGenie
		{
			get
			{
				return this.selectedGenie;
			}

			set
			{
				this.selectedGenie = value;
				this.SetOKEnabled();
				this.RaiseViewModelPropertyChanged("SelectedGenie");
			}
		}

		[RaisePropertyChanged]
		public bool IsOKEnabled
		{
			get
			{
				return this.isOKEnabled;
			}

			set
			{
				if (this.isOKEnabled != value)
				{
					this.isOKEnabled = value;
					this.RaiseViewModelPropertyChanged("IsOKEnabled");
				}
			}
		}

		private void BrowseContentClickCommandHandler(RoutedEventArgs obj)
		{
			var dlg = new OpenFileDialog
			{
				Title = "Select Project",
				Multiselect = false,
				Filter = VjcTemplatizationTexts.VjcFileFilter
			};

			if (dlg.ShowDialog() != true)
			{
				return;
			}

			// A file whose name without extension matches a known include project
			// case-insensitively (for example, a file named common against project Common) gets a
			// message with the existing version and the file's version.
			var existingInclude = this.globalIncludeProjects.FirstOrDefault(x => string.Equals(x.Item1, Path.GetFileNameWithoutExtension(dlg.SafeFileName), StringComparison.OrdinalIgnoreCase));
			if(existingInclude != null)
			{
				string newVersion = new VjcProject(dlg.FileName, ProjectState.Closed).ReadProjectVersion();
				this.MessageText = string.Format(CultureInfo.CurrentUICulture, VjcTemplatizationTexts.ContentFound, dlg.SafeFileName, existingInclude.Item2, newVersion);
			}

			// Setting SelectedInclude from the file name also changes what IncludeProject returns,
			// since both properties read the same field.
			this.SelectedFile = dlg.FileName;
			this.SelectedInclude = Path.GetFileNameWithoutExtension(dlg.SafeFileName);
		}

		private void ClearFields()
		{
			// Setting IncludeProject to empty below re-runs Validate, which removes its earlier
			// errors. The empty string matches the pattern, so no new error is added.
			this.RemoveValidationErrors("ClearFields");
			this.IncludeProject = string.Empty;
			this.SelectedInclude = string.Empty;
			this.SelectedGenie = null;
			this.SelectedFile = string.Empty;
		}

		private void SetOKEnabled()
		{
			// Existing-project mode needs an include and a genie, and external-project mode needs
			// a file. Otherwise OK needs a non-blank name with no validation errors; for example,
			// "My.Include" keeps OK disabled because the dot fails Validate.
			switch (this.SelectedOption)
			{
				case GenieIncludeSelectionOptions.ExistingGenieExistingProject:
					this.IsOKEnabled = !string.IsNullOrEmpty(this.SelectedInclude) && this.SelectedGenie != null;
					break;
				case GenieIncludeSelectionOptions.ExistingGenieExternalProject:
					this.IsOKEnabled = !string.IsNullOrEmpty(this.SelectedFile);
					break;
				default:
					this.IsOKEnabled = !string.IsNullOrWhiteSpace(this.selectedInclude) && !this.HasErrors;
					break;
			}
		}

		private void Validate(string propertyName, string value)
		{
			// Clearing this property's errors first means a corrected value leaves no stale error
			// behind.
			this.RemoveValidationErrors(propertyName);
			Match m = this.regex.Match(value);
			if (!m.Success)
			{
				Result result = new Result { IsSuccess = false, ReasonForFailure = VjcTemplatizationTexts.ProjectNameError };
				this.ValidateObject(result, propertyName);
			}
		}

		private void CancelDialog()
		{
			// The owner is optional; when it is null, only the CloseDialog property signals the
			// close.
			this.CloseDialog = true;
			if (this.dialog != null)
			{
				this.dialog.Invoked(MessageBoxResult.Cancel);
			}
		}

		private void AcceptSelection()
		{
			// Only a new project with a name needs the server check; an empty name or any other
			// option closes straight away with OK.
			if (this.selectedOption == GenieIncludeSelectionOptions.NewGenieNewProject && !string.IsNullOrEmpty(this.IncludeProject))
			{
				var result = this.ownerFrame.DomainObjectService.ExecuteQuery(new CanCreateIncludeProject { ProjectName = this.IncludeProject });
				result.ProceedWith(result1 =>
				{
					// Closes with OK only when the query answered true. Otherwise an error naming
					// the project is shown and the dialog stays open for another name.
					if ((bool)((ResultObject<object>)result1).Result)
					{
						this.CloseDialog = true;
						if (this.dialog != null)
						{
							this.dialog.Invoked(MessageBoxResult.OK);
						}
					}
					else
					{
						this.context.ShowMessageBlockingAll(
							string.Format(CultureInfo.CurrentCulture, VjcTemplatizationTexts.CannotCreateProject, this.IncludeProject),
							new MessageDialog { CommandHeader = VjcTemplatizationTexts.TemplatizeGenie, AssociatedTargets = new List<object> { this.context.Editor.Original } },
							MessageBoxButton.OK,
							MessageBoxImage.Error,
							MessageBoxResult.OK,
							null);
					}
				});
			}
			else
			{
				this.CloseDialog = true;
				if (this.dialog != null)
				{
					this.dialog.Invoked(MessageBoxResult.OK);
				}
			}
		}

		public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return new HelpContext("GT.TemplatizeGenie");
		}

		public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return true;
		}
	}
}
