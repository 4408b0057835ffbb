/*
 * Gives the editor a categorizer view model that starts with an empty Categories collection and
 * reads the frame's context as a BaseTemplateEditorContext. The editor-mode and aggregate-update
 * hooks do nothing here, so only a subclass that overrides them reacts to those events.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox.Extensions;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Events;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Managers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Toolbox;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.SubHelpService.SubModel;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class CategorizerEditorViewModel : CategorizerViewModel, IEditorTool, IEditorComponent
    {
        public bool IsOnlyEditMode { get; set; }

        /// <summary>
        /// The cast throws InvalidCastException if ContextInfo holds another type, and yields null
        /// if ContextInfo is null. It is evaluated on every read.
        /// </summary>
        public BaseTemplateEditorContext Context => (BaseTemplateEditorContext)Frame.ContextInfo;


        public CategorizerEditorViewModel(IViewFrame viewFrame) : base(viewFrame)
        {
            // This replaces whatever Categories the base constructor may have set with a fresh
            // empty collection.
            Categories = new System.Collections.ObjectModel.ObservableCollection<CategorizerCategoryViewModel>();
        }

        public virtual void OnEditorModeChange()
        {
        }

        public virtual void OnAggregateUpdated()
        {
        }
    }
}
