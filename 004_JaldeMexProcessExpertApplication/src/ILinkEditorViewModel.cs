using System;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
   /// <summary>
   /// Interface declaring all methods related to open LinkEditor.
   /// </summary>
   public interface ILinkEditorViewModel
   {
      /// <summary>
      /// Open Link Editor
      /// </summary>
      void OpenLinkEditor(Int64 instanceKeyToSelectOnLoad = 0);
   }
}
