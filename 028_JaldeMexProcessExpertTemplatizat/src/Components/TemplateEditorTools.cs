/*
 * Sorts the tools of a template editor into top-left, bottom-left and bottom lists by runtime
 * type, and holds edit-only tools back while the editor is not in Edit mode. Known types are
 * placed first: the document outline at top left, the rules table and inspector at bottom left,
 * and parameters, locations and log at the bottom. Other editor tools go to top left unless they
 * are edit-only, in which case SetToolsInEditMode places them by mode. Non-editor tools go to top
 * left. OnEditorModeChange re-registers the held-back tools.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.RulesTable;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class TemplateEditorTools : EditorTools
    {
        /// <summary>
        /// Edit-only tools registered outside Edit mode, kept out of the bound lists until a mode
        /// change re-registers them.
        /// </summary>
        private readonly List<IGraphicalTool> unboundTools = new List<IGraphicalTool>();

        private ObservableCollection<IGraphicalTool> topLeftTools;
        [RaisePropertyChanged]
        public ObservableCollection<IGraphicalTool> TopLeftTools
        {
            get { return topLeftTools; }
            private set
            {
                if (topLeftTools != value)
                {
                    topLeftTools = value;
                    RaiseViewModelPropertyChanged(() => TopLeftTools);
                }				
            }
        }

        private ObservableCollection<IGraphicalTool> bottomLeftTools;
        [RaisePropertyChanged]
        public ObservableCollection<IGraphicalTool> BottomLeftTools
        {
            get { return bottomLeftTools; }
            private set
            {
                if (bottomLeftTools != value)
                {
                    bottomLeftTools = value;
                    RaiseViewModelPropertyChanged(() => BottomLeftTools);
                }
            }
        }

        private ObservableCollection<IGraphicalTool> bottomTools;
        [RaisePropertyChanged]
        public ObservableCollection<IGraphicalTool> BottomTools
        {
            get { return bottomTools; }
            private set
            {
                if (bottomTools != value)
                {
                    bottomTools = value;
                    RaiseViewModelPropertyChanged(() => BottomTools);
                }
            }
        }

        public TemplateEditorTools(BaseTemplateEditorContext context)
            : base(context)
        {
            BottomLeftTools = new ObservableCollection<IGraphicalTool>();
            TopLeftTools = new ObservableCollection<IGraphicalTool>();
            BottomTools = new ObservableCollection<IGraphicalTool>();
        }
  
        protected override void OnRegisteredTool(IGraphicalTool tool)
        {
            var editorTool = tool as IEditorTool;
            if (editorTool != null)
            {
                // The type checks run before IsOnlyEditMode is read, so for example an edit-only
                // LogViewModel still goes straight to BottomTools.
                if (tool is DocumentOutlineViewModel)
                {
                    TopLeftTools.Add(tool);
                }
                else if (tool is RulesTableViewModel || tool is InspectorViewModel)
                {
                    BottomLeftTools.Add(tool);
                }
                else if (tool is ParametersViewModel || tool is LocationsExplorerViewModel || tool is LogViewModel)
                {
                    BottomTools.Add(tool);
                }
                else
                {
                    if (editorTool.IsOnlyEditMode)
                    {
                        SetToolsInEditMode(tool);
                    }
                    else
                    {
                        // Editor tools that may show in every mode go to the top-left list.
                        TopLeftTools.Add(tool);
                    }
                }
            }
            else
            {
                TopLeftTools.Add(tool);
            }
        }

        private void SetToolsInEditMode(IGraphicalTool tool)
        {
            // Outside Edit mode the tool is parked in unboundTools, whatever its type.
            if (Context.Editor.Mode == EditorMode.Edit)
            {
                if (tool is BrowserViewModel || tool is ToolboxViewModel)
                {
                    // If any top-left tool already has the ToolName Strings.Browser, the incoming
                    // browser or toolbox is not added to any list here.
                    if (!TopLeftTools.Any(v => v.ToolName == Strings.Browser))
                    {
                        TopLeftTools.Add(tool);
                    }
                }
                else
                {
                    // In Edit mode, edit-only tools other than browser and toolbox go to the
                    // bottom-left list.
                    BottomLeftTools.Add(tool);
                }
            }
            else
            {
                unboundTools.Add(tool);
            }
        }

        protected override void OnUnregisteredTool(IGraphicalTool tool)
        {
            // The else-if chain removes the tool from the first of the three lists that holds it;
            // unboundTools is checked separately afterwards.
            if (TopLeftTools.Contains(tool))
            {
                TopLeftTools.Remove(tool);
            }
            else if (BottomLeftTools.Contains(tool))
            {
                BottomLeftTools.Remove(tool);
            }
            else if (BottomTools.Contains(tool))
            {
                BottomTools.Remove(tool);
            }
            if (unboundTools.Contains(tool))
            {
                unboundTools.Remove(tool);
            }
        }

        public override void OnEditorModeChange()
        {
            // Held-back tools are taken from the list and go through registration again. A tool
            // that is still not in Edit mode is added back to the list.
            var heldBackTools = unboundTools.OfType<IEditorTool>().Where(t => t.IsOnlyEditMode).ToList();
            unboundTools.Clear();
            foreach (IEditorTool tool in heldBackTools)
            {
                OnRegisteredTool(tool);
            }
        }
    }
}
