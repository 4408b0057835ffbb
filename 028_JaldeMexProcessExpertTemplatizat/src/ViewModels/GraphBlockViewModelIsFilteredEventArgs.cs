/*
 * Carries no data beyond EventArgs; an instance only signals that the event occurred.
 */
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphBlockViewModelIsFilteredEventArgs:EventArgs
    {
        #region Constructors

        public GraphBlockViewModelIsFilteredEventArgs()
        {
        }

        #endregion
    }
}
