using System.Windows.Controls.Primitives;

namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
	/// <summary>
	/// Interaction logic for GenieSelection.xaml
	/// </summary>
	public partial class GenieSelection : Popup
	{
		public GenieSelection()
		{
			// Content comes from GenieSelection.xaml.
			InitializeComponent();
		}
	}
}
