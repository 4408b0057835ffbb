/*
 * Abstract base for editor tools that adds an edit-mode flag, typed access to the editor context,
 * and empty virtual hooks for aggregate updates and editor mode changes.
 */
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.Specs;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.Cursors;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public abstract class ToolEditorViewModel : ToolViewModel, IEditorTool
    {
        public bool IsOnlyEditMode { get; set; }

        public BaseTemplateEditorContext Context
        {
            get
            {
                // A direct cast, so it throws InvalidCastException when the frame's context is
                // another type, and yields null when there is no context.
                return (BaseTemplateEditorContext)Frame.ContextInfo;
            }
        }

        protected ToolEditorViewModel(IViewFrame viewFrame)
            : base(viewFrame) {}


        public virtual void OnAggregateUpdated() {}

        public virtual void OnEditorModeChange() {
        }
    }
}
