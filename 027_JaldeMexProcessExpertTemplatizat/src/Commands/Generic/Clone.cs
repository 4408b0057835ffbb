/*
 * Serializable clone command carrying an offset, a position, a list of targets and an XML catalog
 * element, and declaring ExpectedObjectsResult as its result.
 */
using System.Collections.Generic;

using System.Runtime.Serialization;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Commands.Generic
{
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands.Generic")]
   public class Clone : Command<ExpectedObjectsResult>
   {
      private Position _offset;
      private Position _position;
      /// <summary>
      /// Untyped list: items of any runtime type may be stored, but DataContractSerializer must
      /// know each item's type (as a known type) to write it.
      /// </summary>
      private List<object> _alltargets;
      /// <summary>
      /// XElement members are written by DataContractSerializer as raw XML content inside the
      /// message.
      /// </summary>
      private XElement _graphicalcatalog;
      #region "Data members"
      [DataMember]
      public Position Offset
      {
         get { return _offset; }
         set
         {
            _offset = value;
         }
      }
      
      [DataMember]
      public Position Position
      {
         get { return _position; }
         set
         {
            _position = value;
         }
      }
      
      [DataMember]
      public List<object> AllTargets
      {
         get { return _alltargets; }
         set
         {
            // Stores the caller's list reference, not a copy, so later changes to that list show
            // through this command.
            _alltargets = value;
         }
      }
      
      [DataMember]
      public XElement GraphicalCatalog
      {
         get { return _graphicalcatalog; }
         set
         {
            _graphicalcatalog = value;
         }
      }
      #endregion
   }
}
