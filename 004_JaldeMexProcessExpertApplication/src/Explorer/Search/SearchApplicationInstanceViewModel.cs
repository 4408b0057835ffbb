/*
 * Provides a search result row for an application instance. It reads its identifier and
 * description from the wrapped instance, and its template and version from the instance's
 * template. The Path setter swaps the leading path segment for the system node's identifier. The
 * Path getter formats that path together with identifier, template, version and description
 * through a resource string.
 */
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.InstantiationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search
{
   public class SearchApplicationInstanceViewModel : SearchItemViewModel, IContextualHelpProvider
    {
        private string path = string.Empty;

        public ApplicationInstance Instance
        {
            get { return (ApplicationInstance) Model; }
        }

        /// <summary>
        /// This static property always returns null.
        /// </summary>
        public static object LogicParent
        {
            get { return null; }
        }

        public override string Identifier
        {
            get { return Instance.Identifier; }
        }

        public override string Template
        {
            // Instance.Template must be set, because Template and Version both read through it.
            get { return Instance.Template.Identifier; }
        }

        public override string Version
        {
            get { return Instance.Template.Version.ToString(); }
        }

        public override string Description
        {
            get { return Instance.Description; }
        }

        /// <summary>
        /// Gets and sets the Path of the instance
        /// </summary>
        public sealed override string Path
        {
            // The format arguments are, in order, path, newline, identifier, template, version,
            // newline and description.
            get { var value = string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.SearchInstancePath,
                     path, Environment.NewLine, Identifier, Template, Version, Environment.NewLine, Description);
                return value;
            }

            protected set
            {
                // Same rewrite as the folder row: "Prod\A\B" with system identifier "Sys1" becomes
                // "Sys1\A\B", and a path with no backslash becomes "Sys1".
                var index = value.IndexOf("\\", StringComparison.Ordinal);
                path = index < 0 ? ((Node)CommonHelper.FindSystem(Frame)).Identifier :
                               value.Remove(0, index).Insert(0, ((Node)CommonHelper.FindSystem(Frame)).Identifier);
            }
        }

        /// <summary>
        /// Constructor for search Instance 
        /// </summary>
        /// <param name="model"></param>
        /// <param name="context"></param>
        /// <param name="path"></param>
        public SearchApplicationInstanceViewModel(object model, ApplicationExplorerContext context, string path)
            : base(model, context.ViewFrame)
        {
            // The design is looked up for the instance's template rather than the instance, and it
            // must be assigned before the next line reads its resource key.
            GraphicDesign = context.GetGraphicDesign(Instance.Template);
            IconResourceKey = GraphicDesign.GraphicResourceKey;
            Path = path;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Always the same explorer help key, and CanHandle accepts any item.
            return new HelpContext("AE.ApplicationExplorer", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
