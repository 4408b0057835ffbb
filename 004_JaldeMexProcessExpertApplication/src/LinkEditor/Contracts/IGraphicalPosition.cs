using JaldeMex.ProcessExpert.Templatization;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Contracts
{
   /// <summary>
   /// Interface defining all methods needed to support user defined position for
   /// graphical component(Node/Group/Orthogonal).
   /// </summary>
   public interface IGraphicalPosition
   {
      /// <summary>
      /// Updates UserDefined position based on yWorks point.
      /// </summary>
      /// <param name="point"></param>
      void UpdateGraphicalPosition(Point point);

      /// <summary>
      /// Gets/Sets graphical position
      /// </summary>
      Point GraphicalPosition { get; set; }

      /// <summary>
      /// Gets computed position(Default or User Defined).
      /// </summary>
      Position Position { get; }
   }
}
