using System;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Contracts
{
   /// <summary>
   /// Provide all methods needed for Facets/Graph Links.
   /// </summary>
   public interface IGraphicalBlock
   {
      /// <summary>
      /// True when this block is hidden by the disabled filter.
      /// </summary>
      Boolean IsDisabledFiltered { get; }
      /// <summary>
      /// True when this block is hidden by the unlinked filter.
      /// </summary>
      Boolean IsUnlinkedFiltered { get; }
   }
}
