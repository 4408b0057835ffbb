/*
 * Supplies the list frame for a communication board's ports. The base list receives the board's
 * CommunicationPorts collection. The constructor builds a frame title from the identifiers of the
 * board and its ancestors, and takes the board icon from the frame's named resources. Help
 * requests map to a fixed board topic.
 */
using System.Globalization;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class PortListFrameViewModel : ServiceListFrameBaseViewModel<CommunicationPort>
    {
        /// <summary>
        /// Both casts throw InvalidCastException if the model is not a CommunicationBoard or the
        /// ports collection is not an IObservableCollection of CommunicationPort.
        /// </summary>
        public PortListFrameViewModel(TransientItemViewModel parentViewModel)
            : base(parentViewModel, (Collections.IObservableCollection<CommunicationPort>)((CommunicationBoard)parentViewModel.Model).CommunicationPorts)
        {
            // Needs six ancestors, or a null Parent throws. For example, with ancestors A, B, C,
            // D, E and F from six levels up to one level up, and board G, the title is "A :
            // <project label> 'B' : C", then D, E, F, G and "Ports", each joined by PathSeparator.
            this.FrameTitle = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' : {3}", parentViewModel.Parent.Parent.Parent.Parent.Parent.Parent.Identifier, ProjectWorkArea.Resources.ProjectTextResources.Project, parentViewModel.Parent.Parent.Parent.Parent.Parent.Identifier,
                                                    parentViewModel.Parent.Parent.Parent.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Parent.Parent.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Parent.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Identifier + TextResources.PathSeparator + "Ports");
            // The as cast leaves the icon null when the named resource is missing or is not a
            // Geometry.
            this.FrameTitleIcon = parentViewModel.Frame.GetNamedResource("Vjc_CommunicationBoard") as System.Windows.Media.Geometry;
        }

        /// <summary>
        /// Gets the contextual help context.
        /// </summary>
        public override ClientEssentials.UIFramework.HelpContext GetHelpContext(ClientEssentials.UIFramework.ContextualHelpData item, ClientEssentials.UIFramework.ContextualHelpInvokeContext invokeContext)
        {
            return new ClientEssentials.UIFramework.HelpContext("PE.Board");
        }
    }
}
