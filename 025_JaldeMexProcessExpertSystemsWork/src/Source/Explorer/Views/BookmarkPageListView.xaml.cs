/*
 * WPF code-behind that only loads the control's XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Source.Explorer.Views
{
    /// <summary>
    /// Interaction logic for BookmarkPageListView.xaml
    /// </summary>
    public partial class BookmarkPageListView : UserControl
    {
        public BookmarkPageListView()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
