/*
 * Holds the detail lines, view frame and icon key for a message box, with a settable icon fill and
 * content-fill override.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox
{
    public class MessageBoxDetail : ObservableViewModelBase, IIconResourceProvider
    {
        public List<string> Details { get; private set; }

        public IViewFrame Frame { get; private set; }

        public string IconResource { get; private set; }

        public string IconFill { get; set; }

        public bool? OverrideContentFill { get; set; }

        public MessageBoxDetail(List<string> details, string representation, IViewFrame frame)
        {
            // The list is stored by reference, so later changes by the caller show through.
            Details = details;
            Frame = frame;
            IconResource = representation;
        }
    }
}
