/*
 * Deletable block view model for constituents, exposing the model's version and a type name.
 */
using System;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphConstituentViewModel : GraphBlockViewModel, IDeletableViewModel
    {
        public new Constituent Model
        {
            get
            {
                return (Constituent)base.Model;
            }
        }

        public virtual string Type
        {
            get
            {
                // A null or empty model type falls back to the graphic design's name. The property
                // is virtual, so subclasses can supply their own.
                return !String.IsNullOrEmpty(Model.Type) ? Model.Type : GraphicDesign.Name;
            }
        }

        public string Version
        {
            get
            {
                return Model.Version;
            }
        }

        /// <summary>
        /// Public, unlike the abstract bases, so constituents are instantiated directly.
        /// </summary>
        public GraphConstituentViewModel(Constituent model, IViewFrame frame)
            : base(model, frame)
        {

        }
    }
}
