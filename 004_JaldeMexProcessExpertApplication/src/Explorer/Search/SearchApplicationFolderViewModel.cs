/*
 * Provides a search result row for an application folder. It reads its identifier and description
 * from the wrapped folder model. The Path setter replaces the leading segment of the incoming path
 * with the identifier of the system node found from the frame. The Path getter returns display
 * text built from a resource format that combines that path with the identifier and description.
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
    public class SearchApplicationFolderViewModel : SearchItemViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Holds the rewritten path; the Path getter returns formatted text, not this raw value.
        /// </summary>
        private string path = string.Empty;
        
        public override string Identifier
        {
            get { return Folder.Identifier; }
        }

        public override string Description
        {
            get { return Folder.Description; }
        }

        public ApplicationFolder Folder
        {
            get { return (ApplicationFolder)Model; }
        }

        /// <summary>
        /// Gets and sets the Path of the folder
        /// </summary>
        public sealed override string Path
        {
            // The format arguments are, in order, path, newline, identifier, newline and
            // description; the resource decides where each appears.
            get { var value = string.Format(CultureInfo.InvariantCulture, ApplicationTextResources.SearchFolderPath, path, Environment.NewLine, Identifier, Environment.NewLine, Description);
                  return value;
            }

            protected set
            {
                // For example, with system identifier "Sys1", "Prod\Sales\East" becomes
                // "Sys1\Sales\East", because Remove keeps the first backslash. A path with no
                // backslash becomes just "Sys1".
                var index = value.IndexOf("\\", StringComparison.Ordinal);
                path = index < 0 ? ((Node) CommonHelper.FindSystem(Frame)).Identifier :
                               value.Remove(0, index).Insert(0, ((Node) CommonHelper.FindSystem(Frame)).Identifier);
            }
        }

        /// <summary>
        /// Constructor for search Folder
        /// </summary>
        /// <param name="model"></param>
        /// <param name="context"></param>
        /// <param name="path"></param>
        public SearchApplicationFolderViewModel(object model, ApplicationExplorerContext context,string path)
            : base(model, context.ViewFrame)
        {
            IconResourceKey = "Folder";
            // The graphic design comes from the folder model itself, while the icon key is always
            // "Folder".
            GraphicDesign = context.GetGraphicDesign(model);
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
