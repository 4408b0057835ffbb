using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// The editor's closing notice: whether the template is saved, and what runs once it is closed.
    /// </summary>
    public class TemplateClosingEventArgs : EventArgs
    {
        public bool IsSave { get; set; }

        public Action CallbackAction { get; set; }
    }
}
