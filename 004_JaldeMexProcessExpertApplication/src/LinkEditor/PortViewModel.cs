/*
 * Backs each link-editor port with the InstanceInterface it belongs to and a back-reference to the
 * owning InterfaceViewModel. The four left/right in/out classes only forward their constructor
 * arguments, so all behaviour comes from PortViewModel. A port listens to its model's
 * PropertyChanged and re-raises IsEnabled changes under its own IsEnable name. Dispose detaches
 * that handler and disposes the owning interface view model.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    #region USING STATEMENTS
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using CanvasFoundation.Controls;
    using CanvasFoundation.Controls.Connector;
    using ClientEssentials.UIFramework;
    using Instantiation;
    #endregion

    public class RightInPortViewModel : PortViewModel
    {
        public RightInPortViewModel(IViewFrame frame, InstanceInterface instanceInterface, bool visible, InterfaceViewModel parentViewModel) 
            : base(frame, instanceInterface, visible, parentViewModel)
        {
        }
    }

    public class RightOutPortViewModel : PortViewModel
    {
        public RightOutPortViewModel(IViewFrame frame, InstanceInterface instanceInterface, bool visible, InterfaceViewModel parentViewModel) 
            : base(frame, instanceInterface, visible, parentViewModel)
        {
        }
    }

    public class LeftInPortViewModel : PortViewModel
    {
        public LeftInPortViewModel(IViewFrame frame, InstanceInterface instanceInterface, bool visible, InterfaceViewModel parentViewModel) 
            : base(frame, instanceInterface, visible, parentViewModel)
        {
        }
    }

    public class LeftOutPortViewModel : PortViewModel
    {
        public LeftOutPortViewModel(IViewFrame frame, InstanceInterface instanceInterface, bool visible, InterfaceViewModel parentViewModel) 
            : base(frame, instanceInterface, visible, parentViewModel)
        {
        }
    }

    public class PortViewModel : LinkEditorPort, IViewModel, IDisposable
    {
        private bool visibility;
        private InterfaceViewModel parentInterfaceViewModel;

        public PortViewModel(IViewFrame frame, InstanceInterface instanceInterface, bool visible, InterfaceViewModel parentViewModel)
        {
            parentInterfaceViewModel = parentViewModel;
            Frame = frame;
            // With a null interface, Model stays null and AllowEdgeCreation keeps its prior value.
            // IsNullInterface and IsEnable would then throw, since both cast and dereference
            // Model.
            if (instanceInterface != null)
            {
                Model = instanceInterface;
                // Edge creation is read from IsEnabled only here. Later model changes raise
                // IsEnable but leave AllowEdgeCreation as it is.
                AllowEdgeCreation = instanceInterface.IsEnabled;
            }

            // Only models that implement INotifyPropertyChanged are subscribed, and Dispose
            // removes this same handler.
            INotifyPropertyChanged modelNotifier = Model as INotifyPropertyChanged;
            if (modelNotifier != null)
            {
                modelNotifier.PropertyChanged += OnModelPropertyChanged;
            }

            visibility = visible;
        }

        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("IsEnabled"))
            {
                // Relays the model's IsEnabled change under IsEnable, the property of this class
                // that reads the model's flag.
                OnPropertyChanged("IsEnable");
            }
        }

        public InterfaceViewModel ParentInterfaceViewModel
        {
            get
            {
                return parentInterfaceViewModel;
            }
            set
            {
                parentInterfaceViewModel = value;
                OnPropertyChanged("ParentInterfaceViewModel");
            }
        }

        public bool IsNullInterface
        {
            // A null interface is one whose model has no Port. InterfaceViewModel.Identifier and
            // GetIncompatiblePorts branch on this.
            get { return ((InstanceInterface)Model).Port == null; }
        }        
        
        public bool IsEnable
        {
            get { return ((InstanceInterface)Model).IsEnabled; }
        }

        public bool Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                // Notification is raised on every set, even when the value is unchanged.
                visibility = value;
                OnPropertyChanged("Visibility");
            }
        }

        public IViewFrame Frame { get; private set; }

        public object Model { get; private set; }

        public void Dispose()
        {
            INotifyPropertyChanged modelNotifier = Model as INotifyPropertyChanged;
            if (modelNotifier != null)
            {
                { modelNotifier.PropertyChanged -= OnModelPropertyChanged; }
            }

            // Disposes the owning interface view model as well, when one is set.
            parentInterfaceViewModel?.Dispose();
        }
    }
    
    
}
