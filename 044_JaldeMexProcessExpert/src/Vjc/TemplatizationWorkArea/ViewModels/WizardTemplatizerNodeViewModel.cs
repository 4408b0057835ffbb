/*
 * A templatizer tree node for the wizard that carries a TemplatizationContext and uses it to query
 * library thumbnails. Each constructor mirrors a base constructor and also stores the context.
 */
using System;
using System.Collections.Generic;
using System.IO;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Queries;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    public class WizardTemplatizerNodeViewModel : TemplatizerNodeViewModel
    {
        private TemplatizationContext context;
        /// <summary>
        /// A settable flag.
        /// </summary>
        public bool IsSymbol { get; set; }

        public WizardTemplatizerNodeViewModel(Content model, IViewFrame frame, TemplatizationContext context)
            : base(model, frame)
        {
            this.context = context;
        }

        public WizardTemplatizerNodeViewModel(TemplatizerNodeViewModel parentNode, String identifier, IViewFrame frame, TemplatizationContext context)
            : base(parentNode, identifier, frame)
        {
            this.context = context;
        }

        public WizardTemplatizerNodeViewModel(TemplatizerNodeViewModel parentNode, String identifier, IViewFrame frame, TemplatizerViewModel parentEditor, TemplatizationContext context)
            : base(parentNode, identifier, frame, parentEditor)
        {
            this.context = context;
        }

        /// <summary>
        /// A query is sent only for a selected node whose detail collection is non-empty and whose
        /// images are not loaded yet. The parent editor is flagged as loading before the query is
        /// sent. The parent node's model is cast to Content, which throws for any other model type,
        /// and this node's Identifier is used as the library. Results are handled by
        /// OnLoadThumbnails.
        /// </summary>
        protected override void LoadThumbnails()
        {
            if (IsSelected && DetailCollection != null && DetailCollection.Count > 0 && !ImagesLoaded)
            {
                ParentEditor.IsLoadingDetail = true;
                context.Query<IDictionary<String, Stream>>(new GetLibraryThumbnails() { Content = (JaldeMex.ProcessExpert.Repository.Content)ParentNode.Model, Library = Identifier }, OnLoadThumbnails);
            }
        }
    }
}
