using System;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class FacetEditorViewModel : TemplateEditorViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// True when viewing a facet in a UDFB.
        /// </summary>
        private bool _isTemplatizerMode;
        /// <summary>
        /// The modes of the Facet Editor
        /// </summary>
        public enum EditorModeEnum
        {
            /// <summary>
            /// The original mode when opening an extension.
            /// </summary>
            FacetEditorMode,
            /// <summary>
            /// When the Facet was opened from a UDFB
            /// </summary>
            TemplatizerMode,

            /// <summary>
            /// When the Facet was opened from a UDFB where it has been wrapped
            /// </summary>
            TemplatizerWrapMode,
            TemplateStructureViewer
        }

        #region Constructors

        public FacetEditorViewModel(Reference sender, Context.EditorMode mode)
            : base(sender, mode)
        {
        }

        public FacetEditorViewModel(Reference sender)
            : base(sender)
        {
        }

        public FacetEditorViewModel(BaseTemplate sender)
            : base(sender)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the detail editor is in templatizer mode.
        /// <para>If True, we are seeing this Facet in a UDFB.</para>
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTemplatizerMode
        {
            get
            {
                return this._isTemplatizerMode;
            }
            set
            {
                // Raises the change notice only on a real change, so setting the same value again
                // causes no rebinding.
                if (this._isTemplatizerMode != value)
                {
                    this._isTemplatizerMode = value;
                    this.RaiseViewModelPropertyChanged("IsTemplatizerMode");
                }
            }
        }

        /// <summary>
        /// Gets or sets the content control in the right side of the Facet editor.
        /// </summary>
        private ContentControl _dataContentControl;

        /// <summary>
        /// Gets or sets the content control in the right side of the Facet editor.
        /// </summary>
        [RaisePropertyChanged]
        public ContentControl DataContentControl
        {
            get
            {
                return this._dataContentControl;
            }
            set
            {
                if (this._dataContentControl != value)
                {
                    this._dataContentControl = value;
                    this.RaiseViewModelPropertyChanged("DataContentControl");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the Facet Editor is in the initial mode, the templatizer mode, or in templatizer wrap mode.
        /// </summary>
        [RaisePropertyChanged]
        public EditorModeEnum TemplateEditorMode { 
            get
            {
                return this._templateEditorMode;
            }
            set
            {
                if (this._templateEditorMode != value)
                {
                    this._templateEditorMode = value;
                    this.RaiseViewModelPropertyChanged("TemplateEditorMode");
                }
            }
        }

        /// <summary>
        /// Used to indicate whether the Facet editor is meant to look like just a Facet Editor, or if it is in
        /// UDFB mode looking at a Facet instance, or if it is a Facet Instance wrapping a block.
        /// </summary>
        private EditorModeEnum _templateEditorMode;
        #endregion

        /// <summary>
        /// Creates the editor for the given template in the given mode.
        /// </summary>
        /// <param name="baseTemplate">baseTemplate</param>
        /// <param name="mode">mode</param>
        public FacetEditorViewModel(BaseTemplate baseTemplate, Context.EditorMode mode)
            : base(baseTemplate, mode)
        {
        }

        public FacetEditorViewModel(BaseTemplate baseTemplate, Context.EditorMode mode, BaseTemplateEditorViewModel parent)
            : base(baseTemplate, mode, parent)
        {
        }

       
        protected override void OnEditorInstantiated()
        {
            base.OnEditorInstantiated();
            // Runs after the base setup so that this name replaces any name the base assigns.
            EditorName = Strings.FacetEditor;
        }

        protected override BaseTemplateViewModel GenerateAggregateViewMode(BaseTemplate sender)
        {
            // The template must be a Facet; any other template type makes this cast throw.
            return new FacetViewModel((Facet)sender, Owner);
        }

        protected override GraphBaseTemplateEditor GenerateGraphViewMode()
        {
            return new GraphFacetEditor(Aggregate, Owner);
        }

        #region ContextualHelp
        /// <summary>
        /// Method to retrieve the help context of the Facet Editor
        /// </summary>
        /// <param name="item">The element on which the user has hit F1.</param>
        /// <param name="invokeContext">The <see cref="ContextualHelpInvokeContext" /> of at which
        /// time the help context is resolved by the help translator service.</param>
        /// <returns>The <see cref="HelpContext" /> for the F1 pressed element.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var _frameworkElement = item.OriginalSource as FrameworkElement;

            var _ancestorControl = VisualTreeHelperEx.FindVisualAncestorOfType<YWorkGraphOverviewControl>(_frameworkElement);

            //Check to see if the radar expander is the Ancestor
            Expander _ancestorExpander = VisualTreeHelperEx.FindVisualAncestorOfTypeByName<Expander>(_frameworkElement, "YRadarExpander");

            HelpContext _context = null;

            //Special Case: If the Radar is where the source came from.
            if (_ancestorControl != null || _ancestorExpander != null)
            {
                _context = new HelpContext(@"GT.RadarView");
            }
            else
            {

                _context = GetHelpContext(_frameworkElement);

                //For Diagram Overview we need to check the source type
                var _sourceFrameworkElement = item.Source as FrameworkElement;

                // Only reached when the original element gave no help; the source element's data
                // context must be this editor type, which also lets the later branch cast it
                // without a null check.
                if (_context == null && _sourceFrameworkElement != null && _sourceFrameworkElement.DataContext is FacetEditorViewModel)
                {

                    var _originalSourceCommand = _frameworkElement?.DataContext as ClientCommand;

                    // A null original element falls through to the command lookup, which then
                    // returns the plain facet editor topic because its command argument is null.
                    // Commands whose target is a rules table are skipped here.
                    if (_frameworkElement == null || (_originalSourceCommand is ContextMenuCommand && (_originalSourceCommand as ContextMenuCommand).UserCommand != null
                    && (!((_originalSourceCommand as ContextMenuCommand).UserCommand.Target is RulesTableViewModel))))
                    {
                        // Only a ContextMenuCommand or null reaches this call, so its cast to
                        // ContextMenuCommand holds.
                        _context = GetHelpContext(_originalSourceCommand);

                    }

                    if (_frameworkElement != null)
                    {

                        //Diagram Overview
                        if (_context == null && _frameworkElement.DataContext is FacetEditorViewModel
                        &&  !_frameworkElement.Name.Equals("TitleElement"))
                        {
                            _context = new HelpContext(@"GT.FacetEditor");
                        }

                        else
                        {
                            // Child editor names are compared as plain strings, so renaming either
                            // child editor class or its registered name silently drops its pane
                            // topic.
                            FacetEditorViewModel feVM = _sourceFrameworkElement.DataContext as FacetEditorViewModel;

                            //Interface Rules
                            if (feVM.ChildEditorName == "InterfaceRulesEditorViewModel")
                            {
                                _context = new HelpContext(@"GT.InterfaceRulesPane");

                            }

                            //Template Browser
                            else if (feVM.ChildEditorName == "BrowserViewModel")
                            {

                                TextBlock _originalElementText = _frameworkElement as TextBlock;
                                _context = GetTextBlockHelpContext(_originalElementText);
                                
                            }

                        }
                    }
                }
                // Whatever path found nothing, the facet editor topic is the fallback, so this
                // method never returns null.
                if (_context == null)
                    _context = new HelpContext(@"GT.FacetEditor");
            }

            return _context;
        }

        /// <summary>
        /// Check to see if the cancel is the same and then return corresponding help information.
        /// </summary>
        /// <param name="originalElementText">Original TextBlock</param>
        /// <returns>The help context.</returns>
        private HelpContext GetTextBlockHelpContext(TextBlock originalElementText)
        {
            //Default
            HelpContext _context = null;

            // Matches the literal English text "Cancel", so a localized button label would get the
            // browser pane topic instead.
            if (originalElementText != null && originalElementText.Text == "Cancel")
            {
                _context = new HelpContext(@"GT.SelectGenie");
            }
            else
            {
                _context = new HelpContext(@"GT.FE.TemplateBrowserPane");
            }


            return _context;

        }

        /// <summary>
        /// Right Click --> Add Project in Templatizer.
        /// </summary>
        /// <param name="command">The context menu command</param>
        /// <returns> Help path</returns>
        private HelpContext GetHelpContext(ClientCommand command)
        {
            HelpContext _context = null;

            // The display name is compared to "Add Project" ignoring case with the invariant
            // culture; a command that is not a ContextMenuCommand fails on the cast.
            if (command != null && string.Equals((command as ContextMenuCommand).UserCommand.DisplayName, "Add Project", StringComparison.InvariantCultureIgnoreCase))
            {
                _context = new HelpContext(@"GT.SelectGenie");
            }
            else
            {
                _context = new HelpContext(@"GT.FacetEditor");
            }
            return _context;
        }

        /// <summary>
        /// Resolves the help context from the data context of the original element.
        /// </summary>
        /// <param name="originalElement">The element on which the user has hit F1.</param>
        /// <returns>The help context, or null if none applies.</returns>
        private HelpContext GetHelpContext(FrameworkElement originalElement)
        {

            HelpContext _context = null;

            if (originalElement != null)
            {
                // Graph objects and the graph editor itself both resolve to the help page of the
                // edited template, keyed by its identifier and version.
                if (originalElement.DataContext is GraphObject || originalElement.DataContext is GraphFacetEditor)
                {
                    _context = new HelpContext(Original.Identifier, true, Original.Version.ToString());
                }
                //For the Template Explorer
                else if (originalElement.DataContext is IViewFrame)
                {
                    _context = new HelpContext(@"GT.GlobalTemplateExplorer");
                }
            }

            return _context;
        }

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets a value indicating whether the provider is able to retrieve the help context for the provided element. If
        /// the provider returns <c>false</c>, it cannot provide help for this element. The default processing will take over.
        /// </summary>
        /// <param name="item">The element on which the user has hit F1.</param>
        /// <param name="invokeContext">The <see cref="ContextualHelpInvokeContext" /> of at which
        /// time the help context is resolved by the help translator service.</param>
        /// <returns><c>true</c> if the connector is able to provide help for the element, otherwise <c>false</c>.</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Handles only items with no help item of their own, and leaves template explorer
            // frames to other providers; a source that is not a FrameworkElement is not handled.
            return (item.HelpItem == null && item.Source is FrameworkElement && !(((FrameworkElement)item.Source).DataContext is IViewFrame));
        }

        #endregion

        #endregion
    }
}
