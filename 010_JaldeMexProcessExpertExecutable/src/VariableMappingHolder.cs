namespace JaldeMex.ProcessExpert.Executable
{
   #region Using directives

   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Core;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.FoundationEssentials.Services;
   using JaldeMex.ProcessExpert.Project;
   using JaldeMex.ProcessExpert.Topology;

   #endregion

   /// <summary>
   /// This class holds all the variable for a specified I/O Scanner per execuatble.
   /// </summary>
   [Persistible]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
   public class VariableMappingHolder : BaseEntity
   {
      /// <summary>
      /// A mapped variable collection holder.
      /// </summary>
      private References<MappedVariables> variableMappings;

      /// <summary>
      /// Reference holding the parent.
      /// </summary>
      [DataMember(Name = "Parent")]
      [Persistent]
      private Reference<PeerToPeerCommunicationMapping> parent;

      /// <summary>
      /// Gets the mapped variable safely from a newly fetched mapping collection.
      /// </summary>
      [NotifyChange]
      [ExposeAsReadOnly]
      [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Supression is ok")]
      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is ok")]
      [DataMember(Name = "VariableMappings")]
      public References<MappedVariables> VariableMappings
      {
         get
         {
            // The mappings are loaded lazily on first access, sorted by block key, then usage,
            // then offset, so LastOrDefault in the mapping finds the highest offset.
            return this.variableMappings ??
               (this.variableMappings =
               new References<MappedVariables>(
                  SvcExecutionContext.Current.DataProvider.Where<MappedVariables>("Parent = ?", this.Parent)
                  .OrderBy(p => p.ClientScannerBlock.Key)
                  .ThenBy(p => p.VariableUsage)
                  .ThenBy(p => p.Offset), this, "VariableMappings", true));
         }

         // Backward compability - because of data migration in variable mapping.
         set
         {
         }
      }

      /// <summary>
      /// Gets or sets the parent of the mapping holder.
      /// </summary>
      [Persistent]
      public PeerToPeerCommunicationMapping Parent
      {
         get
         {
            return this.parent;
         }

         set
         {
            if (this.parent != (Reference<PeerToPeerCommunicationMapping>)value)
            {
               PeerToPeerCommunicationMapping oldData = this.parent;
               this.parent = (Reference<PeerToPeerCommunicationMapping>)value;
               OnModified("Parent", value, oldData);
            }
         }
      }

      /// <summary>
      /// Initializes the parent of Variable mapping holder.
      /// </summary>
      /// <param name="root">Instance of parent.</param>
      public VariableMappingHolder(PeerToPeerCommunicationMapping root)
      {
         this.Parent = root;
      }

      /// <summary>
      /// Evicts the object from the cache.
      /// </summary>
      public override void Evict()
      {
         this.Parent = null;

         // This uses the backing field directly; a collection never loaded through
         // VariableMappings has nothing to clear.
         if (this.variableMappings != null)
         {
            this.variableMappings.Clear();
         }

         base.Evict();
      }

      /// <summary>
      /// This method inserts the mapping in the mapping holder.
      /// </summary>
      /// <param name="index">Position of the mapping holder where the variable should be inserted.</param>
      /// <param name="var">Variable mapping to be inserted.</param>
      internal void Insert(int index, MappedVariables var)
      {
         // An index of -1 means append at the end.
         if (index == -1)
         {
            this.variableMappings.Add(var);
         }
         else
         {
            // Insert and Remove work on the field directly and need VariableMappings to have been
            // read first.
            this.variableMappings.Insert(index, var);
         }
      }

      /// <summary>
      /// This methods removed the variable from the collection.
      /// </summary>
      /// <param name="var">Variable mapping to be removed.</param>
      internal void Remove(MappedVariables var)
      {
         this.variableMappings.Remove(var);
      }
   }
}
