/*
 * Lists the normal IO devices of an IO server in a frame. The base list class receives the
 * server's NormalIoDevices collection, and the constructor builds the frame title from five levels
 * of ancestors and sets the icon. Help requests on this frame always map to one fixed help key.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Project;
using System.Globalization;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class IoDeviceListFrameViewModel : ServiceListFrameBaseViewModel<Vjc.Project.IoDevice>
    {
        /// <summary>
        /// parentViewModel.Parent must be an IoServerViewModel whose model is an IoServer, or the
        /// constructor throws.
        /// </summary>
        public IoDeviceListFrameViewModel(TransientItemViewModel parentViewModel) :
            base(parentViewModel, (JaldeMex.ProcessExpert.Collections.IObservableCollection<IoDevice>)((IoServer)(parentViewModel.Parent as IoServerViewModel).Model).NormalIoDevices)
        {
            // With ancestors A (five up), B, C, D and E (one up), the title reads "A : Project 'B'
            // : C/D/E/IODevices", where the word Project and "/" come from the resource texts.
            FrameTitle = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' : {3}", parentViewModel.Parent.Parent.Parent.Parent.Parent.Identifier,
                ProjectWorkArea.Resources.ProjectTextResources.Project, parentViewModel.Parent.Parent.Parent.Parent.Identifier,
                parentViewModel.Parent.Parent.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Parent.Parent.Identifier + TextResources.PathSeparator + parentViewModel.Parent.Identifier + TextResources.PathSeparator + "IODevices");
            // `as` leaves the icon null if the named resource is not a Geometry.
            FrameTitleIcon = ExtensionMethods.GetNamedResource(parentViewModel.Frame, "Vjc_IODevice") as Geometry;
        }

        public override ClientEssentials.UIFramework.HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same help key is returned for every item and invoke context.
            return new HelpContext("PE.IoDevices");
        }
    }
}
