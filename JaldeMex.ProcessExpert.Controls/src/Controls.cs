using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using GridViewColumn = Telerik.Windows.Controls.GridViewColumn;

namespace JaldeMex.ProcessExpert.Controls
{
    /// <summary>
    /// The root of a work frame's view.
    /// </summary>
    public class WorkFrameControl : UserControl
    {
    }

    /// <summary>
    /// The area of a work frame that shows a workspace.
    /// </summary>
    public class WorkspaceControl : ContentControl
    {
    }

    /// <summary>
    /// A button drawn from a vector path.
    /// </summary>
    public class UCVectorButton : Button
    {
        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register(
            "PathData", typeof(Geometry), typeof(UCVectorButton), new PropertyMetadata(null, OnPathDataChanged));

        public Geometry PathData
        {
            get { return (Geometry)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        private static void OnPathDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (UCVectorButton)d;
            button.Content = e.NewValue == null ? null : new System.Windows.Shapes.Path
            {
                Data = (Geometry)e.NewValue,
                Fill = button.Foreground,
                Stretch = Stretch.Uniform
            };
        }
    }

    /// <summary>
    /// A password entry whose text can be bound.
    /// </summary>
    public class PasswordBoxControl : ContentControl
    {
        public static readonly DependencyProperty PasswordTextProperty = DependencyProperty.Register(
            "PasswordText", typeof(string), typeof(PasswordBoxControl),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordTextChanged));

        private readonly System.Windows.Controls.PasswordBox passwordBox = new System.Windows.Controls.PasswordBox();
        private bool updating;

        public PasswordBoxControl()
        {
            this.passwordBox.PasswordChanged += (sender, e) =>
            {
                if (!this.updating)
                {
                    this.updating = true;
                    this.PasswordText = this.passwordBox.Password;
                    this.updating = false;
                }
            };
            this.Content = this.passwordBox;
        }

        public string PasswordText
        {
            get { return (string)GetValue(PasswordTextProperty); }
            set { SetValue(PasswordTextProperty, value); }
        }

        private static void OnPasswordTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (PasswordBoxControl)d;
            if (!control.updating)
            {
                control.updating = true;
                control.passwordBox.Password = (string)e.NewValue ?? string.Empty;
                control.updating = false;
            }
        }
    }

    /// <summary>
    /// A combo box the user may also type into.
    /// </summary>
    public class EditableComboBox : ComboBox
    {
        public EditableComboBox()
        {
            this.IsEditable = true;
        }
    }

    /// <summary>
    /// The label of a name field.
    /// </summary>
    public class NameLabel : Label
    {
    }

    /// <summary>
    /// The label of a description field.
    /// </summary>
    public class DescriptionLabel : Label
    {
    }

    /// <summary>
    /// A label that names the control it describes.
    /// </summary>
    public class LabelForControl : Label
    {
    }

    /// <summary>
    /// Browses items as a grid or as a tree, each with its own columns.
    /// </summary>
    public class UcBrowser : UserControl
    {
        public static readonly DependencyProperty ScrollingSettingsBehaviorIsEnabledProperty = DependencyProperty.Register(
            "ScrollingSettingsBehaviorIsEnabled", typeof(bool), typeof(UcBrowser), new PropertyMetadata(false));

        private readonly Telerik.Windows.Controls.GridViewColumnCollection gridColumns = new Telerik.Windows.Controls.GridViewColumnCollection(null);
        private readonly Telerik.Windows.Controls.GridViewColumnCollection treeColumns = new Telerik.Windows.Controls.GridViewColumnCollection(null);

        /// <summary>
        /// The columns of the grid view; get-only, so that XAML fills the collection.
        /// </summary>
        public ObservableCollection<GridViewColumn> GridColumns
        {
            get { return this.gridColumns; }
        }

        public ObservableCollection<GridViewColumn> TreeColumns
        {
            get { return this.treeColumns; }
        }

        public bool ScrollingSettingsBehaviorIsEnabled
        {
            get { return (bool)GetValue(ScrollingSettingsBehaviorIsEnabledProperty); }
            set { SetValue(ScrollingSettingsBehaviorIsEnabledProperty, value); }
        }

        /// <summary>
        /// The grid view's columns, found by unique name.
        /// </summary>
        public Telerik.Windows.Controls.GridViewColumnCollection GridViewColumnsCollection
        {
            get { return this.gridColumns; }
        }

        /// <summary>
        /// The tree view's columns, found by unique name.
        /// </summary>
        public Telerik.Windows.Controls.GridViewColumnCollection TreeViewColumnsCollection
        {
            get { return this.treeColumns; }
        }

        /// <summary>
        /// Whether the browser shows its items as a grid or as a tree.
        /// </summary>
        public ClientEssentials.UIFramework.Browser.BrowserItemsControlMode BrowserItemsControlMode { get; set; }
    }

    /// <summary>
    /// Shows the detailed summary of a move, an XML tree, read-only.
    /// </summary>
    public class MoveSummary : BaseModalDialog
    {
        private readonly TextBox summary = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap };

        public MoveSummary()
        {
            this.Content = this.summary;
            this.DataContextChanged += (sender, e) =>
            {
                var element = e.NewValue as XElement;
                this.summary.Text = element == null ? string.Empty : element.ToString();
            };
        }
    }

    /// <summary>
    /// The tab control that hosts a workspace's frames, one tab each.
    /// </summary>
    public class FrameHostControl : TabControl
    {
    }

    /// <summary>
    /// The tab of a frame in a frame host: its header shows the frame's icon.
    /// </summary>
    public class CloseableTabItem : TabItem
    {
        public string IconResourceKey { get; set; }
    }
}
