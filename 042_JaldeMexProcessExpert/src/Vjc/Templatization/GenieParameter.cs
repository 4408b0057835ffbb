/*
 * Persisted entity holding one genie parameter: its identifier and two flags that mark it as
 * equipment or as cluster. Each property setter reports a change only when the value actually
 * differs. Read and Write move the same three keys through the externalization reader and writer
 * after the base entity data, and the IDeletor members let callers remove instances.
 */
#region

using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

#endregion

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
   [Persistible(Global = true)]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
   public class GenieParameter : Entity, IDeletor<GenieParameter>
   {
      #region Private data members
      /// <summary>
      /// Backing fields are marked Persistent as well as the properties; change them only through
      /// the setters below so that every change is reported.
      /// </summary>
      [Persistent] private string parameterIdentifier;
      [Persistent] private bool isMarkedAsEquipment;
      [Persistent] private bool isMarkedAsCluster;
      #endregion

      #region Public properties

      [DataMember, Persistent]
      public string ParameterIdentifier
      {
         get { return parameterIdentifier; }

         set
         {
            // Equal values are skipped, so assigning the current identifier, or null when it is
            // already null, raises no notification.
            if(parameterIdentifier != value)
            {
               string lastValue = parameterIdentifier;
               parameterIdentifier = value;
               // Reports the property name, new value, previous value and true; the old value is
               // captured before the field is overwritten so both can be passed.
               OnModified("ParameterIdentifier", value, lastValue, true);
            }
         }
      }

      [DataMember, Persistent]
      public bool IsMarkedAsEquipment
      {
         get { return isMarkedAsEquipment; }

         set
         {
            if(isMarkedAsEquipment != value)
            {
               bool lastValue = isMarkedAsEquipment;
               isMarkedAsEquipment = value;
               OnModified("IsMarkedAsEquipment", value, lastValue, true);
            }
         }
      }

      [DataMember, Persistent]
      public bool IsMarkedAsCluster
      {
         get { return isMarkedAsCluster; }

         set
         {
            if(isMarkedAsCluster != value)
            {
               bool lastValue = isMarkedAsCluster;
               isMarkedAsCluster = value;
               OnModified("IsMarkedAsCluster", value, lastValue, true);
            }
         }
      }
      #endregion

      #region IDeletor implementation

      /// <summary>
      ///     Deletes a data element.
      /// </summary>
      /// <param name="item">Data item to be deleted.</param>
      public void Delete(GenieParameter item)
      {
         // Evicts the item passed in, not this instance.
         item.Evict();
      }

      /// <summary>
      ///     Checks to see if a data element can be deleted.
      /// </summary>
      /// <param name="item">A data item.</param>
      /// <param name="cannotDeleteReason">Reason for not being able to delete the data item.</param>
      /// <returns>true iff the data object can be deleted.</returns>
      public bool CanDelete(GenieParameter item, out string cannotDeleteReason)
      {
         // No condition blocks deletion: the reason is always empty and the result always true.
         cannotDeleteReason = string.Empty;
         return true;
      }

      #endregion

      #region Public methods

      /// <summary>
      /// Values are assigned through the property setters, so a read value that differs from the
      /// current one raises OnModified just as an edit would.
      /// </summary>
      public override void Read(IReader reader)
      {
         base.Read(reader);
         ParameterIdentifier = reader.Read<string>("ParameterIdentifier");
         IsMarkedAsEquipment = reader.Read<bool>("IsMarkedAsEquipment");
         IsMarkedAsCluster = reader.Read<bool>("IsMarkedAsCluster");
      }

      /// <summary>
      /// Writes the base data first and then the same three keys that Read expects.
      /// </summary>
      public override void Write(IWriter writer)
      {
         base.Write(writer);
         writer.Write("ParameterIdentifier", ParameterIdentifier);
         writer.Write("IsMarkedAsEquipment", IsMarkedAsEquipment);
         writer.Write("IsMarkedAsCluster", IsMarkedAsCluster);
      }

      #endregion
   }
}
