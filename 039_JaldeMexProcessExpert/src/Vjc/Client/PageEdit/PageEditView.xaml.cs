/*
 * Code-behind for the page editor view. It only builds its XAML content and adds nothing to the
 * size-constraint base behaviour.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
    using JaldeMex.ProcessExpert.Controls.Wrap.Controls;
    using System.Windows;
    using JaldeMex.ProcessExpert.Controls.Resizing;
    using System.Diagnostics.CodeAnalysis;

    public partial class PageEditView : SizeConstraintsProvider
    {
        public PageEditView()
        {
            InitializeComponent();
        }
    }
}
