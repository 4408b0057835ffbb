/*
 * Presents a genie constituent in two places: on the graph, where its type text comes from the
 * genie helper and copying is refused, and in the inspector, which also shows include and library
 * values. Type, Include and Library are all computed from the model's Type through Helper rather
 * than stored. A Type change on the model therefore has to be turned into change notifications for
 * Library and Include, or bound views would keep stale values.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using System.Windows;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    public class GraphGenieElementViewModel : GraphConstituentViewModel
    {
        public override string Type { get { return Helper.GetGenieType(Model.Type); } }
        public GraphGenieElementViewModel(Constituent model, ClientEssentials.UIFramework.IViewFrame frame) : base(model, frame) { }

        /// <summary>
        /// Returning false stops copy operations from being offered for genie elements on the
        /// graph.
        /// </summary>
        public override bool CanCopy() => false;
    }

    public class InspectorGenieElementViewModel : InspectorConstituentViewModel
    {
        public string Include { get { return Helper.GetGenieInclude(Model.Type); } }
        public string Library { get { return Helper.GetGenieLibrary(Model.Type); } }
        public override string Type { get { return Helper.GetGenieType(Model.Type); } }
        public InspectorGenieElementViewModel(Constituent model, BaseTemplateEditorContext context) : base(model, context) { }
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            // The base call raises the notifications for the model's own properties; only a Type
            // change affects the two derived values.
            if (e.PropertyName == "Type")
            {
                RaiseViewModelPropertyChanged("Library");
                RaiseViewModelPropertyChanged("Include");
            }
        }
    }
}
