/*
 * Base view model for catalog tree entries, built on the frame of the owning CatalogViewModel. It
 * holds identity and display properties and a default check behaviour. That behaviour stores a
 * plain bool, raises IsChecked changed and calls the OnCheckedChange hook; CheckByLogic and
 * OnCheckedChange do nothing here.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    public abstract class CatalogItemViewModel : InteractiveViewModelBase, IDesignedObject
    {
        #region Constructors
        /// <summary>
        /// The parent argument passed to the base is null. catalogViewModel itself must not be
        /// null, because its Frame is read.
        /// </summary>
        public CatalogItemViewModel(CatalogViewModel catalogViewModel)
            : base(null, catalogViewModel.Frame)
        {
        }
        #endregion

        #region Properties
        public abstract bool? IsChecked
        {
            get;
            set;
        }

        public bool IsRoot { get; set; }

        public long Id { get; set; }

        public bool IsInternalChecked { get; set; }

        public virtual string NameToShow { get; set; }

        public virtual string Template { get; set; }

        public virtual string Type { get; set; }

        public virtual string Version { get; set; }

        public virtual string Description { get; set; }

        public virtual bool IsGroup
        {
            get
            {
                return false;
            }
        }

        public virtual GraphicDesign GraphicDesign { get; set; }
        #endregion

        #region Public methods
        /// <summary>
        /// An unchanged value returns early, so the notification and OnCheckedChange run only on an
        /// actual change. The args parameter is ignored here.
        /// </summary>
        public virtual void CheckByUser(bool value, params object[] args)
        {
            if (IsInternalChecked == value)
            {
                return;
            }

            IsInternalChecked = value;

            RaiseViewModelPropertyChanged("IsChecked");
            OnCheckedChange();
        }

        public virtual void CheckByLogic(bool value)
        {
        }

        public virtual void OnCheckedChange()
        {
        }
        #endregion
    }
}
