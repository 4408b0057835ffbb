/*
 * Settable data holder implementing IBaseDialog with a title, command header, associated targets
 * and icon, and no behaviour; every property starts as null.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using System.Windows.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class MessageDialog : IBaseDialog
    {
        public string Title { get; set; }
        public string CommandHeader { get; set; }
        public IList<Object> AssociatedTargets { get; set; }
        public string IconKey { get; set; }
        public UIElement IconPath { get; set; }

        #region ctor
        public MessageDialog()
        {
        }
#endregion

    }
}
