namespace JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views
{
	using System.Windows;
	using Controls;

	/// <summary> Interaction logic for SettingsDialog.xaml </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix", Justification = "Reviewed.")]
	public partial class SettingsDialog : BaseModalDialog
	{
		/// <summary> Initializes a new instance of the SettingsDialog class. </summary>
		public SettingsDialog()
		{
			this.InitializeComponent();
			// Cancel starts with focus.
			this.CancelButton.Focus();
		}

		/// <summary> Defines the method to be called when Cancel button is clicked. </summary>
		/// <param name="sender"> Cancel BUtton </param>
		/// <param name="e"> Event Arguments </param>
		private void WindowCancel(object sender, RoutedEventArgs e)
		{
			// Cancel only closes the dialog through the base class; nothing is applied here.
			this.OnDialogClosed();
		}
	}
}
