/*
 * Presents a PhysicalLevel as a selectable setting entry. The PhysicalModelLevel getter reads
 * straight from the wrapped level, while the setter hands the value to UpdateProperty. A later
 * model change with that property name is passed on as PhysicalModelLevelChanged.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Settings.ViewModels;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings
{
    public class LevelSettingViewModel : SettingViewModel
    {
        #region fields
        private readonly PhysicalLevel physicalLevel;
        #endregion

        #region Contructor

        public LevelSettingViewModel(PhysicalLevel physicalLevel, IViewFrame viewFrame)
            :base(physicalLevel, viewFrame)
        {
            // Kept so the PhysicalModelLevel getter can read the live value from the same object
            // that was passed to the base.
            this.physicalLevel = physicalLevel;
            IsSelectable = true;
        }

        #endregion


        #region Properties

        public string LevelName { get; set; }

        public int LevelId { get; set; }

        public PhysicalModelLevel PhysicalModelLevel
        {
            get
            {
                return physicalLevel.PhysicalModelLevel;
            }
            set
            {
                // The value is not stored here; what the getter returns afterwards is whatever
                // physicalLevel holds once UpdateProperty has run.
                UpdateProperty(() => PhysicalModelLevel, CommandInvokingEnvironments.WinformUI, value);
            }
        }

        #endregion

        #region Events 
        /// <summary>
        /// PhysicalModelLevelChanged event
        /// </summary>
        public event EventHandler PhysicalModelLevelChanged;

        #endregion

        #region Methods

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            // Base handling runs first, the property name must match exactly, and when there are
            // no subscribers nothing is raised.
            if(e.PropertyName == "PhysicalModelLevel" && PhysicalModelLevelChanged != null)
            {
                OnPhysicalModelLevelChanged();
            }
        }

        private void OnPhysicalModelLevelChanged()
        {
            PhysicalModelLevelChanged.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
