/*
 * Base canvas port for the templatization work area. It holds bindable presentation state:
 * disabled flag, rotation, state text and mode, each raising PropertyChanged when set. Edge
 * creation is a protected flag that subclasses set quietly in their constructors and that the
 * public AllowEdgeCreation property reads and writes with notification. Each port starts with a
 * context menu list whose one entry is a binding-creation command for this port. When the port's
 * availability changes, deferrable owners are told the new value.
 */
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class PortTemplatization : DefaultPort
    {
        private bool isDisabled;
        private double rotate;
        private string state;
        private string mode;
        /// <summary>
        /// Writing this protected property raises no notification, which suits constructor setup;
        /// runtime changes should use AllowEdgeCreation.
        /// </summary>
        protected bool InternalAllowEdgeCreation { get; set; }

        public bool IsDisabled
        {
            get { return isDisabled; }
            set
            {
                // Unlike Mode, these setters raise PropertyChanged even when the value is
                // unchanged.
                isDisabled = value;
                OnPropertyChanged("IsDisabled");
            }
        }

        public double Rotate
        {
            get { return rotate; }
            set
            {
                rotate = value;
                OnPropertyChanged("Rotate");
            }
        }

        public string State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }

        public bool AllowEdgeCreation
        {
            get { return InternalAllowEdgeCreation; }
            set
            {
                InternalAllowEdgeCreation = value;
                OnPropertyChanged("AllowEdgeCreation");
            }
        }

        /// <summary>
        /// Returns the port itself so that bindings on Self are re-evaluated whenever Self is
        /// raised.
        /// </summary>
        public object Self 
        {
            get
            {
                return this;
            }
        }

        public string Mode
        {
            get { return mode; }
            set
            {
                // Setting the same mode again returns early, so neither Mode nor Self is raised.
                if (mode == value) return;
                mode = value;
                OnPropertyChanged("Mode");
                // Raising Self makes anything bound to the whole port, such as a selector that
                // depends on Mode, re-evaluate.
                OnPropertyChanged("Self");
            }
        }

        public IList<ClientEssentials.Commands.IContextMenuCommand> MenuCommands { get; set; }

        public ClientEssentials.Commands.IContextMenuCommand InputCommand { get; set; }

        public PortTemplatization(IPortContainer logicalOwner)
            : base(logicalOwner)
        {
            MenuCommands = new List<ClientEssentials.Commands.IContextMenuCommand>();
            // The command is built for this port and becomes the first menu entry; assigning
            // InputCommand later does not replace the entry already in the list.
            InputCommand = new GraphBindingCreateBindings(this);

            MenuCommands.Add(InputCommand);
        }

        protected override void OnPortAvailableChange()
        {
            // Owners that do not implement IDeferrableViewModel are ignored; a deferrable owner is
            // cast to GraphMemberViewModel and given the current Available value.
            if (LogicalOwner as Contracts.IDeferrableViewModel == null) return;
            ((GraphMemberViewModel)LogicalOwner).UpdateDeferred(Available);
        }
    }
}
