using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// What the editor's print command asks of its graph (the action's name).
    /// </summary>
    public class PrintEventArgs : EventArgs
    {
        public string Action { get; set; }
    }
}
