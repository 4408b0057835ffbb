/*
 * Bundles the inputs and outcome of one message-box interaction: its text, buttons, icon, dialog
 * instance, the chosen result and a callback that accepts a MessageBoxResult.
 */
using System;
using System.Windows;

using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
  public class MessageDialogParameter
  {
    #region public properties

    public string Text { get; set; }

    public MessageDialog Dialog { get; set; }

    public MessageBoxButton Button { get; set; }

    public MessageBoxImage Icon { get; set; }

    public MessageBoxResult Result { get; set; }

    public Action<MessageBoxResult> Callback { get; set; }
    #endregion
  }
}
