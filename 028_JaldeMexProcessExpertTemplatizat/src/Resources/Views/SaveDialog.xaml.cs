/*
 * Modal dialog that collects what is needed to save a BaseTemplate: version numbers, change
 * description, state and, in save-as mode, a location. Five flags are bound one way to same-named
 * properties of the DataContext: IsSaving, IsAllowEdit, IsSaveAs, IsLoading and IsUsed. Each
 * flag's change callback toggles controls directly. The three version boxes share DigitMask, which
 * accepts only digits up to a per-box length, and VersionChanged, which moves focus on once a box
 * is full. The result stays Cancel unless Invoked records another.
 */
using JaldeMex.ProcessExpert.Controls;
using System.Windows;
using System;
using System.Windows.Input;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using Telerik.Windows.Controls;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationUtils;
using System.Windows.Data;
using Binding = System.Windows.Data.Binding;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;

using Label = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using Label2 = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Interaction logic for SaveDialog.xaml
    /// </summary>
    public partial class SaveDialog : BaseModalDialog, IModalDialogFeedback, ICommonDialog, IBaseDialog
    {
        public IList<object> AssociatedTargets { get; set; }

        /// <summary>
        /// Defaults to false. While true, IsSavingChange locks the buttons, description and state
        /// selector and shows the Saving indicator.
        /// </summary>
        public static readonly DependencyProperty IsSavingProperty =
            DependencyProperty.Register("IsSaving", typeof(bool), typeof(SaveDialog), new FrameworkPropertyMetadata(false, IsSavingChange));

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }
        
        /// <summary>
        /// Model for this dialog (the template we need to save).
        /// </summary>
        public BaseTemplate BaseTemplate { get; private set; }
        /// <summary>
        /// Kept for IsSaveAsChange, which builds the title from it. It is assigned before
        /// InitializeComponent and the bindings, so it is already set when that callback can run.
        /// </summary>
        private readonly BaseTemplateEditorContext context;

        public bool IsSaveAs
        {
            get { return (bool)GetValue(IsSaveAsProperty); }
            set { SetValue(IsSaveAsProperty, value); }
        }
        
        public bool IsAllowEdit
        {
            get { return (bool)GetValue(IsAllowEditProperty); }
            set { SetValue(IsAllowEditProperty, value); }
        }
        
        public bool IsSaving
        {
            get { return (bool)GetValue(IsSavingProperty); }
            set { SetValue(IsSavingProperty, value); }
        }

        public bool IsUsed
        {
            get { return (bool)GetValue(IsUsedProperty); }
            set { SetValue(IsUsedProperty, value); }
        }
        
        public static readonly DependencyProperty IsSaveAsProperty =
            DependencyProperty.Register("IsSaveAs", typeof(bool), typeof(SaveDialog), new FrameworkPropertyMetadata(false, IsSaveAsChange));
        
        public static readonly DependencyProperty IsAllowEditProperty =
            DependencyProperty.Register("IsAllowEdit", typeof(bool), typeof(SaveDialog), new FrameworkPropertyMetadata(false, IsAllowEditChange));
        
        /// <summary>
        /// Defaults to true, so IsLoadingChange toggles PartInfo only once the bound value first
        /// differs from true.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(SaveDialog), new FrameworkPropertyMetadata(true, IsLoadingChange));

        public static readonly DependencyProperty IsUsedProperty =
            DependencyProperty.Register("IsUsed", typeof(bool), typeof(SaveDialog), new FrameworkPropertyMetadata(false, IsUsedChange));


        /// <summary>
        /// Standard constructor.
        /// </summary>
        public SaveDialog(BaseTemplateEditorContext context,BaseTemplate model)
        {
            this.context = context;
            InitializeComponent();
            BaseTemplate = model;

            // These Bindings give only a path, so they read from the dialog's DataContext. OneWay
            // means the view model drives these flags, and values set on the dialog are not
            // written back.
            SetBinding(SaveDialog.IsSavingProperty, new Binding("IsSaving") { Mode = BindingMode.OneWay });
            SetBinding(SaveDialog.IsAllowEditProperty, new Binding("IsAllowEdit") { Mode = BindingMode.OneWay });
            SetBinding(SaveDialog.IsSaveAsProperty, new Binding("IsSaveAs") { Mode = BindingMode.OneWay });
            SetBinding(SaveDialog.IsLoadingProperty, new Binding("IsLoading") { Mode = BindingMode.OneWay });
            SetBinding(SaveDialog.IsUsedProperty, new Binding("IsUsed") { Mode = BindingMode.OneWay });

            // PreviewTextInput runs before text is inserted, so setting Handled in DigitMask drops
            // the keystroke.
            MajorInput .PreviewTextInput += DigitMask;
            MinorInput .PreviewTextInput += DigitMask;
            RevisionInput.PreviewTextInput += DigitMask;

            // TextChanged fires after insertion, which lets VersionChanged see the new length.
            MajorInput .TextChanged += VersionChanged;
            MinorInput .TextChanged += VersionChanged;
            RevisionInput.TextChanged += VersionChanged;

            // The second Focus call runs last, so the description box ends up focused.
            SaveButton.Focus();
            ChangeDescriptionInput.Focus();
        }
        
        private int GetMaxLength (TextBox textBox)
        {
            // Revision allows four digits and Major and Minor two. Any other box would also get 2,
            // but only the three version boxes call this.
            return textBox.Equals(RevisionInput) ? 4 : 2;
        }

        /// <summary>
        /// Chains Major to Minor to Revision. Revision gets null, so automatic advancing stops
        /// there.
        /// </summary>
        private TextBox GetNextInput (TextBox textBox)
        {
            if (textBox.Equals(MajorInput))
                return MinorInput;
            if (textBox.Equals(MinorInput))
                return RevisionInput;
            return null;
        }

        private static void IsSavingChange (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveDialog) d;
            var state = (bool) e.NewValue;
            saveDialog .IsSavingChange (state);
        }

        private void IsSavingChange(bool newState)
        {
            NewBuildButton.IsEnabled = !newState;
            KeepVersionButton.IsEnabled = !newState;
            NewMinorButton.IsEnabled = !newState;
            NewMajorButton.IsEnabled = !newState;
            OtherButton.IsEnabled = !newState;
            // Saving does not disable the identifier and version boxes. This call only reapplies
            // IsAllowEdit to them, so they stay enabled during a save whenever editing is allowed.
            IsAllowEditChange(IsAllowEdit);

            ChangeDescriptionInput.IsEnabled = !newState;
            
            StateSelector.IsEnabled = !newState;
            SaveButton.IsEnabled = !newState;
            CancelButton.IsEnabled = !newState;
            CloseButton.IsEnabled = !newState;
            Saving.Visibility = newState ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void IsSaveAsChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveDialog)d;
            var isSaveAs = (bool)e.NewValue;

            // In save-as mode the title uses the Save As wording, KeepVersionButton is hidden and
            // PartLocation is shown. An ordinary save does the reverse.
            saveDialog.Title = BaseTemplateEditorViewModel.TitleFormat (saveDialog.context, isSaveAs ? Label  .ToolTipSaveAs : Label.ToolTipSave);

            saveDialog .KeepVersionButton.Visibility = isSaveAs ? Visibility.Collapsed : Visibility.Visible;
            saveDialog .PartLocation    .Visibility = isSaveAs ? Visibility.Visible : Visibility.Collapsed;
        }

        private void VersionChanged (object sender, TextChangedEventArgs e)
        {
            var textBox = (TextBox) sender;
            var maxLength = GetMaxLength (textBox);
            // Acts only when the length equals the maximum exactly, e.g. on the second digit typed
            // in Major. SelectAll on the next box lets the user type over its contents.
            if (textBox.Text.Length != maxLength)
                return;
            var nextInput = GetNextInput (textBox);
            if (nextInput != null)
            {
                nextInput.Focus();
                nextInput.SelectAll();
            }
        }

        private void DigitMask(object sender, TextCompositionEventArgs e)
        {
            var textBox = (TextBox)sender;
            var maxLength = GetMaxLength(textBox);
            // Blocks the input if its last character is neither a digit nor a control character,
            // or if the box is full and nothing is selected. E.g. Major holding 12 rejects a typed
            // 3 unless part of 12 is selected, since the digit would then replace the selection.
            if ((!char.IsDigit(e.Text, e.Text.Length - 1) && (!char.IsControl(e.Text, e.Text.Length - 1))) ||
                 ((textBox.Text.Length >= maxLength) && string.IsNullOrEmpty(textBox.SelectedText)))
            {
                e.Handled = true;
            }
        }
        
        public override MessageBoxResult Result
        {
            get { return saveDialogResult; }
        }

        public void Invoked(MessageBoxResult result)
        {
            saveDialogResult = result;
            OnDialogClosed();
        }

        /// <summary>
        /// Stays Cancel unless Invoked stores another result, and WindowCancel closes without
        /// changing it.
        /// </summary>
        private MessageBoxResult saveDialogResult = MessageBoxResult.Cancel;

        private static void IsLoadingChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveDialog)d;
            var state = (bool)e.NewValue;
            saveDialog.PartInfo.Visibility = state ? Visibility.Visible : Visibility.Collapsed;
        }

        private static void IsUsedChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveDialog)d;
            var isUsed = (bool)e.NewValue;
            // Only the true case changes anything. Going back to false leaves the new-state text
            // and the old-state controls as they were.
            if (isUsed)
            {
                saveDialog.StateText.Text = Label2.UsabilityStateNew;
                saveDialog.OldStateText.Visibility = Visibility.Visible;
                saveDialog.OldStateSelector.Visibility = Visibility.Visible;
            }
        }

        private static void IsAllowEditChange (DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveDialog)d;
            var state = (bool)e.NewValue;
            saveDialog.IsAllowEditChange(state);
        }

        /// <summary>
        /// Edit rights cover the identifier and the three version boxes only.
        /// </summary>
        private void IsAllowEditChange(bool newState)
        {
            IdentifierInput.IsEnabled = newState;
            MajorInput.IsEnabled = newState;
            MinorInput.IsEnabled = newState;
            RevisionInput.IsEnabled = newState;
        }
        
        private void WindowCancel (object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }

        /// <summary>
        /// These explicit IBaseDialog members forward to the dialog's own Title and IconPath.
        /// </summary>
        string IBaseDialog.Title { get { return Title; } set { Title = value; } }
        UIElement IBaseDialog.IconPath { get { return IconPath; } set { IconPath = value; } }
        public string CommandHeader { get; set; }
    }

}
