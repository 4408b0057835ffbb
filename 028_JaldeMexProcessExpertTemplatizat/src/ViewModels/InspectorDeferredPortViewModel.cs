/*
 * Inspector view model for a deferred port, showing the port's interface by identifier and
 * version, its role name, interface type and Always rule. Alias edits go through the context.
 * Deferred path and header text come from a DeferredExtension whose callback re-raises
 * DeferredPath and HeaderDetail. As an IBaseTemplateProvider it hands out the port's interface
 * template, and cleanup disposes the extension before base cleanup.
 */
using JaldeMex.ProcessExpert.ClientEssentials.Tools.Validation.Rules;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;
using System.Globalization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class InspectorDeferredPortViewModel : InspectorElementViewModel, IRulableViewModel, IIncluded, IBaseTemplateProvider
    {
        #region Parameter

        public DeferredPort Model
        {
            get { return (DeferredPort)base.Model; }
        }

        public string Interface
        {
            // Uses the same VersionInformation resource format as template headers, with the
            // invariant culture, filled with the interface's identifier and version.
            get { return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, Model.Interface.Identifier, Model.Interface.Version); }
        }

        public string InterfaceRole
        {
            // Only RoleType.PortA selects the interface's PortA name; any other role value selects
            // PortB.
            get { return Model.Role == RoleType.PortA ? Model.Interface.PortA : Model.Interface.PortB; }
        }

        public string InterfaceType
        {
            // The interface type enum is shown as its ToString text.
            get { return Model.Interface.Type.ToString(); }
        }

        public RuleType Always
        {
            get { return Model.Always; }
        }

        public string Alias
        {
            get { return Model.Alias; }
            set { Context.SetProperty(Model, "Alias", value); }
        }

        public DeferredExtension DeferredExtension { get; private set; }

        public string DeferredPath { get { return DeferredExtension.DeferrablePath; } }
        public override string HeaderDetail
        {
            get { return DeferredExtension.DisplayName; }
        }

        #endregion

        #region Constructors

        public InspectorDeferredPortViewModel(DeferredPort model, BaseTemplateEditorContext context)
            : base(model, context)
        {
            // The extension is created with this port and the context, and its callback ignores
            // the argument it is given.
            DeferredExtension = new DeferredExtension(model, context, o => UpdateDeferredPath());
        }

        private void UpdateDeferredPath()
        {
            // Both names are recomputed from DeferredExtension on read, so these two raises are
            // all that is needed to refresh them.
            RaiseViewModelPropertyChanged("DeferredPath");
            RaiseViewModelPropertyChanged("HeaderDetail");
        }

        #endregion

        #region Interface IBaseTemplateProvider

        /// <summary>
        /// Interface implementation
        /// </summary>
        public BaseTemplate GetTargetBaseTemplate()
        {
            // The target is the port's interface, so anything consuming IBaseTemplateProvider gets
            // the interface template, not the port.
            return Model.Interface;
        }
        #endregion
        protected override void CleanUpmanagedResources()
        {
            // Skips disposal when the extension was never created, then always runs base cleanup.
            if (DeferredExtension != null) DeferredExtension.Dispose();
            base.CleanUpmanagedResources();
        }
    }
}
