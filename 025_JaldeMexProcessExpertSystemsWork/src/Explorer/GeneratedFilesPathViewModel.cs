namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
	#region USING DIRECTIVES

	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Forms;
	using ClientEssentials.UIFramework;
	using FoundationEssentials.DataContracts;
	using Resources.Strings;
	using Utilities.MVVM;
	using Source.Resources;
	using System.Net;
	using JaldeMex.ProcessExpert.Systems;
	#endregion

	/// <summary>   View Model   </summary>
	public class GeneratedFilesPathViewModel : InteractiveViewModelBase
	{
		#region Fields
		/// <summary>  Frame 	</summary>
		private readonly IViewFrame frame;

		/// <summary>	Location 	</summary>
		private string exportLocation;
		#endregion

		#region Public Properties

		/// <summary>  Export Path Setting 	</summary>
		public GeneratedFilesPathSetting exportPathModel { get; set; }
		/// <summary>	To track if the content is modified.</summary>
		public bool IsModified { get; set; }

		/// <summary>	Default location</summary>
		public string ExportLocation
		{
			get
			{
				return this.exportLocation;
			}

			set
			{
				// Assigning the same value does nothing, so it neither marks the content modified
				// nor raises a change notification.
				if (this.exportLocation != value)
				{
					this.IsModified = true;

					if (string.IsNullOrEmpty(value))
					{
						string error = SystemsTextResources.EmptyPath;
						Result result = new Result { IsSuccess = false, ReasonForFailure = error };
						this.ValidateObject(result, "ExportLocation");
					}
					else if (value.Length >= Constants.MaxDirectoryLength)
					{
						string error = SystemsTextResources.LongPathForDirectory;
						Result result = new Result { IsSuccess = false, ReasonForFailure = error };
						this.ValidateObject(result, "ExportLocation");
					}
					else
					{
						this.RemoveValidationErrors("ExportLocation");
					}

					// The value is stored even when it fails validation, so the bound field keeps
					// what the user typed while the error is shown.
					this.exportLocation = value;

					this.RaiseViewModelPropertyChanged(() => this.ExportLocation);
				}
			}
		}

		#endregion

		#region Commands

		/// <summary>
		/// Gets the Browse Button Click Command.
		/// </summary>
		/// <value>
		/// The browse Button Click Command.
		/// </value>
		public RelayCommand<RoutedEventArgs> BrowseButtonClickCommand { get; private set; }

		#endregion

		#region Private Properties

		/// <summary>	To know first time load	</summary>
		private bool isFirstTimeLoad { get; set; }
		/// <summary>	Parent viewmodel	</summary>
		public PeSystemViewModel ParentViewModel { get; set; }
		#endregion
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="model">the corresponding model</param>
		/// <param name="frame">the corresponding frame</param>
		/// <param name="viewModel">Parent view model object </param>
		public GeneratedFilesPathViewModel(object model, IViewFrame frame, PeSystemViewModel viewModel)
			: base(model, frame)
		{
			this.frame = frame;
			this.ParentViewModel = viewModel;
			this.isFirstTimeLoad = true;
			this.BrowseButtonClickCommand = new RelayCommand<RoutedEventArgs>(this.SelectLocation);
		}

		/// <summary>
		/// Lets the user browse for the folder where the files are generated
		/// </summary>
		/// <param name="args">Contains the event data </param>
		private void SelectLocation(RoutedEventArgs args)
		{
			FolderBrowserDialog folderBrowse = new FolderBrowserDialog();
			folderBrowse.Description = "Select path where the files to be generated";
			// The dialog opens at the current location so the user starts from the folder already
			// chosen.
			folderBrowse.SelectedPath = this.ExportLocation;
			DialogResult dialogResult = folderBrowse.ShowDialog();
			try
			{
				if (dialogResult == DialogResult.OK)
				{
					// A whitespace-only selection is ignored, which leaves the previous location
					// in place.
					if (!string.IsNullOrWhiteSpace(folderBrowse.SelectedPath))
					{
						this.ExportLocation = folderBrowse.SelectedPath;
					}
				}
			}
			catch (System.IO.PathTooLongException)
			{
				string message = SystemsTextResources.LongPathForDirectory;
				ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
					this.Frame,
					SystemsTextResources.SaveDocumentSettingsErrorMessage,
					message,
					string.Format(CultureInfo.CurrentCulture, SystemsTextResources.SaveDocumentSettingsErrorTitle, this.ParentViewModel.Identifier),
					this.ParentViewModel.IconResourceKey,
					MessageBoxButton.OK,
					MessageBoxImage.Error,
					MessageBoxResult.OK,
					true);
			}
		}

		/// <summary>	Load Generated Files Path Settings	</summary>
		/// <param name="model">Generated File Path</param>
		public void LoadGeneratedFilesPathSettings(object model)
		{
			// Only the first call fills the fields. Later calls are ignored, so reloading does not
			// overwrite edits the user has made.
			if (this.isFirstTimeLoad)
			{
				this.exportPathModel = model as GeneratedFilesPathSetting;
				string currentComputerName = this.GetCurrentMachineName();
				//Export path holds the computer name first and the directory structure second, separated by a space
				string computerNameLocation = string.Empty;
				string projectNameLocation = string.Empty;
				// The path is split at the first space only, so the directory part may itself
				// contain spaces. For example, "PC01 C:\My Projects\A" gives "PC01" and "C:\My
				// Projects\A". With no space at all, both parts stay empty.
				string[] projectLocation = exportPathModel.ExportPath.Split(new char[] { ' ' }, 2);

				if (projectLocation.Length > 1)
				{
					computerNameLocation = projectLocation[0];
					projectNameLocation = projectLocation[1];
				}
				Uri checkPath = string.IsNullOrEmpty(projectNameLocation) ? null : new Uri(projectNameLocation);
				// A UNC path already names its machine, so it is used as is, whatever the computer
				// name. An empty path is also used as is.
				if (checkPath == null || checkPath.IsUnc)
				{
					this.ExportLocation = projectNameLocation;
				}
				else
				{
					if (computerNameLocation.Equals(currentComputerName))
					{
						// if it is equal then the project and the resources both are available in same machine
						this.ExportLocation = projectNameLocation;
					}
					else
					{
						//Both project and source are not available in same location
						string projectname = new System.IO.DirectoryInfo(projectNameLocation).Name;
						//new location for project  \\computer name\project name
						this.ExportLocation = "\\\\" + computerNameLocation + "\\" + projectname;
					}
				}

				// This is reset after the property setters have run, so values set during loading
				// do not count as a user change.
				this.IsModified = false;
				this.isFirstTimeLoad = false;
			}
		}

		/// <summary>	Indicates whether the modified location can be saved </summary>
		public bool CanSave()
		{
			// Saving is allowed only after the first load and a later change to the location.
			if (!this.isFirstTimeLoad && this.IsModified)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>	Gets the name of the current computer</summary>
		public string GetCurrentMachineName()
		{
			// The host name is compared with the computer-name part of the stored export path.
			return Dns.GetHostName();
		}
	}
}
