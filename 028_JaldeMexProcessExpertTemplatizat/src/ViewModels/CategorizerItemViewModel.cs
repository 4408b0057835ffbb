/*
 * Holds the shared observable state for categorizer items: an optional model object, a graphic
 * design, a priority, disabled and visible flags, a free-text note, and the view frame that
 * supplies the templatization context. The model and design constructors both chain to the
 * frame-only one, so Frame is set first and the model or design is applied after it. Priority,
 * IsDisable, GraphicDesign and Frame notify only when the value changes; IsVisible,
 * AttachedInformation and Model notify on every assignment.
 */
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class CategorizerItemViewModel : ObservableViewModelBase, IContextualizedObject, IDesignedObject
    {
        #region [Fields]

        private object model;
        private string attachedInformation;
        private int priority;
        private bool isDisable;
        private GraphicDesign design;
        private IViewFrame wiewFrame;

        #endregion

        #region [Properties]

        [RaisePropertyChanged]
        public int Priority
        {
            get { return priority; }
            set
            {
                if (priority != value)
                {
                    priority = value;
                    RaiseViewModelPropertyChanged("Priority");
                }
            }
        }

        [RaisePropertyChanged]
        public bool IsDisable
        {
            get { return isDisable; }
            set
            {
                if (isDisable != value)
                {
                    isDisable = value;
                    RaiseViewModelPropertyChanged("IsDisable");
                }
            }
        }

        /// <summary>
        /// Items start visible. The setter notifies even when the same value is assigned again.
        /// </summary>
        private bool isVisible = true;
        public bool IsVisible
        {
            get
            {
                return isVisible;
            }

            set
            {
                isVisible = value;
                RaiseViewModelPropertyChanged("IsVisible");
            }
        }

        public string AttachedInformation
        {
            set
            {
                attachedInformation = value;
                RaiseViewModelPropertyChanged("AttachedInformation");
                // HasAttachedInformation is computed from this field and has no setter, so its
                // notification has to be raised here by hand.
                RaiseViewModelPropertyChanged("HasAttachedInformation");
            }
            get
            {
                return attachedInformation;
            }
        }

        public bool HasAttachedInformation
        {
            // True for any non-empty text; both null and the empty string give false.
            get { return !string.IsNullOrEmpty(attachedInformation); }
        }

        [RaisePropertyChanged]
        public GraphicDesign GraphicDesign
        {
            get { return design; }
            set
            {
                // Compared by reference, so assigning an equal but distinct design object still
                // replaces the field and notifies.
                if (!ReferenceEquals(design, value))
                {
                    design = value;
                    RaiseViewModelPropertyChanged("GraphicDesign");
                }
            }
        }

        public TemplatizationContext Context
        {
            get
            {
                // This is a direct cast of the frame's ContextInfo, so it throws
                // InvalidCastException when ContextInfo holds another type.
                return (TemplatizationContext) Frame.ContextInfo;
            }
        }

        public virtual string NameToShow
        {
            // Empty by default. Subclasses override it; DocumentOutlineCategoryViewModel, for
            // example, returns its design's name.
            get { return string.Empty; }
        }

        public virtual object Model
        {
            get
            {
                return model;
            }

            protected set
            {
                model = value;
                RaiseViewModelPropertyChanged("Model");
            }
        }

        [RaisePropertyChanged]
        public IViewFrame Frame
        {
            get
            {
                return wiewFrame;
            }
            set
            {
                if (!ReferenceEquals(wiewFrame, value))
                {
                    wiewFrame = value;
                    RaiseViewModelPropertyChanged("Frame");
                }
            }
        }

        #endregion //Properties [Fields]

        #region Constructors

        protected CategorizerItemViewModel(object model, IViewFrame viewFrame) : this(viewFrame)
        {
            // Writes the field directly, so no Model change notification is raised during
            // construction.
            this.model = model;
        }

        protected CategorizerItemViewModel(GraphicDesign design, IViewFrame viewFrame) : this(viewFrame)
        {
            // Goes through the property setter, which runs after the chained constructor has
            // already set Frame.
            GraphicDesign = design;
        }

        protected CategorizerItemViewModel(IViewFrame viewFrame)
        {
            Frame = viewFrame;
        }

        #endregion //Constructors
    }
}
