namespace JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views
{
	#region USING DIRECTIVES
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Xps.Packaging;
	using System.IO;
	using Controls;
	using Telerik.Windows.Controls;
	using JaldeMex.ProcessExpert.Branding;
	using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;

	#endregion

	/// <summary>	Interaction logic for ReportDialog.xaml </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "reviewed")]
	public partial class ReportDialog : BaseModalDialog
	{

		/// <summary>	Contains Xps Paths </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1805:DoNotInitializeUnnecessarily", Justification = "reviewed")]
		List<string> xpsFiles = new List<string>();

		/// <summary>	Cover page package currently shown in the viewer </summary>
		XpsDocument coverDocument;

		/// <summary>	Initializes a new instance of the ReportDialog class.</summary>
		public ReportDialog()
		{
			this.InitializeComponent();

			//If the installed product is the Lite edition then the Supervision pane should be removed
			if (this.radPaneGroup != null && BrandingResourceMapper.IsInstalledProductLite)
			{
				if (this.radPaneGroup.EnumeratePanes().Contains(this.supervisionRadPane))
				{
					this.radPaneGroup.RemovePane(this.supervisionRadPane);
				}
			}
			// Cancel starts with focus so the dialog opens on its neutral choice.
			this.BtnCancel.Focus();
		}

		/// <summary>	Check checkbox to include all appexplorer elements along with template & genies	</summary>
		private void ChkComprehensive_Checked(object sender, RoutedEventArgs e)
		{
			// The indeterminate state counts as unchecked, so all four section boxes follow a true
			// or false value only.
			bool isChecked = this.chkComprehensive.IsChecked == true ? true : false;
			this.chkAppExplorer.IsChecked = isChecked;
			this.chkProjExplorer.IsChecked = isChecked;
			this.chkTopoExplorer.IsChecked = isChecked;
			this.chkGlobalTemplate.IsChecked = isChecked;
		}

		/// <summary>
		/// Enable or Disable include comprehensive checkbox.When user click on include comprehensive checkbox directly.
		/// (i.e, without check or uncheck mouse click)
		/// </summary>
		/// <param name="sender">event source</param>
		/// <param name="e">event args</param>
		private void ChkComprehensive_Clicked(object sender, RoutedEventArgs e)
		{
			// A user click that lands on the indeterminate state is turned into unchecked, so only
			// code can set the mixed state.
			System.Windows.Controls.CheckBox checkbox = e.Source as System.Windows.Controls.CheckBox;

			//Check comprehensive checkbox if it is checked earlier,uncheck comprehensive checkbox if un check earlier.
			if (checkbox.IsChecked.HasValue == false)
			{
				//Uncheck comprehensive checkbox
				checkbox.IsChecked = false;
			}
		}

		/// <summary>	Uncheck include comprehensive checkbox when any one of the excelxml or template is unchecked.
		/// If all of the above is checked then only check comprehensive checkbox 	</summary>
		private void ChkExplorer_Checked(object sender, RoutedEventArgs e)
		{
			// The box is cleared to indeterminate first and becomes true or false only when all
			// four boxes agree. Setting it true or false in turn triggers
			// ChkComprehensive_Checked, which writes the same value back to the four boxes.
			this.chkComprehensive.IsChecked = null;

			if (this.chkAppExplorer.IsChecked == true
				&& this.chkProjExplorer.IsChecked == true
				&& this.chkTopoExplorer.IsChecked == true
				&& this.chkGlobalTemplate.IsChecked == true)
			{
				this.chkComprehensive.IsChecked = true;
			}

			if (this.chkAppExplorer.IsChecked == false
				&& this.chkProjExplorer.IsChecked == false
				&& this.chkTopoExplorer.IsChecked == false
				&& this.chkGlobalTemplate.IsChecked == false)
			{
				this.chkComprehensive.IsChecked = false;
			}
		}

		/// <summary>	Reload Cover Page	</summary>
		private void BtnReload_Click(object sender, RoutedEventArgs e)
		{
			this.LoadCoverPage();
		}

		/// <summary>	Load Report Cover Page	</summary>
		private void BaseModalDialog_Loaded(object sender, RoutedEventArgs e)
		{
			this.LoadCoverPage();
		}

		/// <summary>	Load Report Cover Page	</summary>
		private void LoadCoverPage()
		{
			// If the data context is not a ReportDialogViewModel or has no settings, no cover page
			// is shown.
			ReportDialogViewModel vModel = this.DataContext as ReportDialogViewModel;
			if (vModel != null && vModel.ReportSettings != null)
			{
				string path = vModel.ReportSettings.GetCoverPage();
				if (string.IsNullOrEmpty(path) == false)
				{
					// The path is recorded before the file is opened, so Unloaded deletes it even
					// if opening fails. Each reload adds another file to the list.
					this.xpsFiles.Add(path);
					var doc = new XpsDocument(path, FileAccess.Read);
					this.DocViewer.Document = doc.GetFixedDocumentSequence();
					if (this.coverDocument != null)
					{
						this.coverDocument.Close();
					}
					this.coverDocument = doc;

				}
			}
		}

		/// <summary>
		/// Clean temporary files.
		/// </summary>
		/// <param name="sender">Event sender</param>
		/// <param name="e">Event arguments</param>
		private void BaseModalDialog_Unloaded(object sender, RoutedEventArgs e)
		{
			if (this.coverDocument != null)
			{
				this.coverDocument.Close();
				this.coverDocument = null;
			}
			if (this.xpsFiles != null && this.xpsFiles.Any())
			{
				foreach (var xpsFile in this.xpsFiles)
				{
					// Each deletion is guarded on its own, so one failure does not stop the
					// remaining files from being removed.
					try
					{
						if (!string.IsNullOrEmpty(xpsFile) && File.Exists(xpsFile))
						{
							File.Delete(xpsFile);
						}
					}
					catch (System.Exception)
					{
						//When file deletion fails for valid reason application must not crash due to any other exeption
					}
				}
				this.xpsFiles.Clear();
				this.xpsFiles = null;
			}
		}
	}
}
