/*
 * Carries a level id and its physical model level as event data; both are plain settable
 * properties.
 */
using System;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Settings
{
    public class PhysicalModelChangedEventArgs : EventArgs
    {
        #region Properties

        public int LevelId { get; set; }

        public PhysicalModelLevel PhysicalModelLevel { get; set; }
    
        #endregion
    }
}
