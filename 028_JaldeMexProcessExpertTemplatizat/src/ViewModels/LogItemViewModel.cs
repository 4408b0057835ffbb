/*
 * Exposes one change-log entry to the view as read-only properties that read straight through to
 * the underlying Change model, stored in the base view model. Each getter reads the model at
 * access time; the view model caches nothing.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public class LogItemViewModel : ViewModelBase
   {
      /*---------------------Direct*Access*Listed*Members----------------------*/
      #region <<MODEL*ATTRIBUTES>>
      public new JaldeMex.ProcessExpert.Templatization.Change Model
      {
         // Hides the base Model with a typed view, casting the stored object back to Change.
         get
         {
            return (JaldeMex.ProcessExpert.Templatization.Change)base.Model;
         }
      }

      public string Action
      {
         get
         {
            return Model.Action;
         }
      }

      public string Identifier
      {
         get
         {
            return Model.Identifier;
         }
      }

      public string Version
      {
         get
         {
            // The version is shown as its ToString text.
            return Model.Version.ToString();
         }
      }

      public string Description
      {
         get
         {
            return Model.Description;
         }
      }

      public string User
      {
         get
         {
            return Model.User;
         }
      }


      public Templatization.StateType State
      {
         get
         {
            return Model.State;
         }
      }

      public DateTime Date
      {
         get
         {
            // Exposes the change's DateTime value as Date.
            return Model.DateTime;
         }
      }
      #endregion


      /*-----------------------Public*Constructors/Destructor------------------*/
      #region <<.CTOR.>>
      public LogItemViewModel(Templatization.Change change, JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewFrame frame)
         : base(change, frame) { }
      #endregion
   }
}
