/*
 * Sorts the tools of an interface editor into a browser list and a bottom list, and holds
 * edit-only tools back while the editor is not in Edit mode. Registration decides per tool:
 * browsers always join BrowserTools, and non-closable editor tools stop there. The rest go to
 * BottomTools unless they are edit-only outside Edit mode, in which case they wait in
 * unboundTools. OnEditorModeChange runs the waiting tools through registration again, and
 * unregistering clears a tool from all three lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class InterfaceEditorTools : EditorTools
    {
        /// <summary>
        /// Edit-only tools registered outside Edit mode; they stay in the base Collection but
        /// appear in no bound list.
        /// </summary>
        private readonly List<IGraphicalTool> unboundTools = new List<IGraphicalTool>();

        private ObservableCollection<IGraphicalTool> bottomTools;

        [RaisePropertyChanged]
        public ObservableCollection<IGraphicalTool> BottomTools
        {
            get
            {
                return bottomTools;
            }
            private set
            {
                if (bottomTools != value)
                {
                    bottomTools = value;
                    RaiseViewModelPropertyChanged(() => BottomTools);
                }
            }
        }

        private ObservableCollection<IGraphicalTool> browserTools;

        [RaisePropertyChanged]
        public ObservableCollection<IGraphicalTool> BrowserTools
        {
            get
            {
                return browserTools;
            }
            private set
            {
                if (browserTools != value)
                {
                    browserTools = value;
                    RaiseViewModelPropertyChanged(() => BrowserTools);
                }
            }
        }

        public InterfaceEditorTools(BaseTemplateEditorContext context)
            : base(context)
        {
            BottomTools = new ObservableCollection<IGraphicalTool>();
            BrowserTools = new ObservableCollection<IGraphicalTool>();
        }

        protected override void OnRegisteredTool(IGraphicalTool tool)
        {
            var editorTool = tool as IEditorTool;
            if (editorTool != null)
            {
                // This runs before the AllowClose check, so a browser is listed even when it
                // cannot be closed.
                if (tool is BrowserViewModel)
                {
                    BrowserTools.Add(tool);
                }

                // A non-closable editor tool gets no further list; a closable browser continues
                // and can also land in BottomTools.
                if (!editorTool.AllowClose)
                {
                    return;
                }

                // Locations and log tools go to the bottom list even when they are marked
                // edit-only.
                if (tool is LocationsExplorerViewModel || tool is LogViewModel)
                {
                    BottomTools.Add(tool);

                    return;
                }

                if (editorTool.IsOnlyEditMode)
                {
                    if (Context.Editor.Mode == EditorMode.Edit)
                    {
                        BottomTools.Add(tool);
                    }
                    else
                    {
                        unboundTools.Add(tool);
                    }
                }
                else
                {
                    BottomTools.Add(tool);
                }
            }
            else
            {
                // Tools that are not editor tools always go to the bottom list.
                BottomTools.Add(tool);
            }
        }

        protected override void OnUnregisteredTool(IGraphicalTool tool)
        {
            // All three lists are checked, since one tool can sit in both BrowserTools and
            // BottomTools.
            if (BottomTools.Contains(tool))
            {
                BottomTools.Remove(tool);
            }
            if (BrowserTools.Contains(tool))
            {
                BrowserTools.Remove(tool);
            }
            if (unboundTools.Contains(tool))
            {
                unboundTools.Remove(tool);
            }
        }

        public override void OnEditorModeChange()
        {
            // Waiting tools are copied out and the list is cleared before they are registered
            // again, so a tool still outside Edit mode is added back to the list and kept.
            var waitingTools = unboundTools.OfType<IEditorTool>().Where(t => t.IsOnlyEditMode).ToList();
            unboundTools.Clear();
            foreach (IEditorTool tool in waitingTools)
            {
                OnRegisteredTool(tool);
            }
        }
    }
}
