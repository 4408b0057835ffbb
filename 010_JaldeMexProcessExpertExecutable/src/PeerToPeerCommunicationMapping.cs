namespace JaldeMex.ProcessExpert.Executable
{
   #region Using directives

   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.Linq;
   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Core;
   using JaldeMex.ProcessExpert.Core.ObjectContracts;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
   using JaldeMex.ProcessExpert.FoundationEssentials.Services;
   using JaldeMex.ProcessExpert.Project;
   using JaldeMex.ProcessExpert.Project.Notifications;
   using JaldeMex.ProcessExpert.Topology;

   #endregion

   /// <summary>
   /// This class represents a peer to peer mapping between an executable and its partner executable.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
   [Persistible]
   public class PeerToPeerCommunicationMapping : MbtcpCommunicationMapping, IDeletable<PeerToPeerCommunicationMapping>
   {
      /// <summary>
      ///  Holds the partner executable
      /// </summary>
      [DataMember(Name = "PartnerExecutable")]
      [Persistent]
      private Reference<Executable> partnerExecutable;

      /// <summary>
      /// Holds the variable mapping collection
      /// </summary>
      [DataMember(Name = "MappingHolder")]
      [Persistent]
      private Reference<VariableMappingHolder> mappingHolder;

      /// <summary>
      ///  Gets or sets the partner executable.
      /// </summary>
      [Persistent]
      public Executable PartnerExecutable
      {
         get
         {
            return this.partnerExecutable;
         }

         set
         {
            // The equality check keeps OnModified from firing when the same executable is assigned
            // again; the old value is captured before the field is overwritten so the notification
            // carries both.
            if (this.partnerExecutable != (Reference<Executable>)value)
            {
               Executable oldData = this.partnerExecutable;
               this.partnerExecutable = (Reference<Executable>)value;
               this.OnModified("PartnerExecutable", value, oldData);
            }
         }
      }

      /// <summary>
      ///  Gets or sets additional information about the mapping.
      /// </summary>
      [Persistent]
      public VariableMappingHolder MappingHolder
      {
         get
         {
            return this.mappingHolder;
         }

         set
         {
            // Same rule as PartnerExecutable: no change notice when the reference is unchanged.
            if (this.mappingHolder != (Reference<VariableMappingHolder>)value)
            {
               VariableMappingHolder oldData = this.mappingHolder;
               this.mappingHolder = (Reference<VariableMappingHolder>)value;
               this.OnModified("MappingHolder", value, oldData);
            }
         }
      }

      /// <summary>
      /// Intializes an Instance of Peer to Peer communication mapping.
      /// </summary>
      public PeerToPeerCommunicationMapping()
         : base()
      {
         // Every new mapping gets its own holder, so MappingHolder is non-null unless it is set to
         // null later.
         MappingHolder = new VariableMappingHolder(this);
      }

      /// <summary>
      ///    Evicts the <see cref="PeerToPeerCommunicationMapping"/> object from the cache.
      /// </summary>
      public override void Evict()
      {
         if (MappingHolder != null)
         {
            // The lock is taken once before the loop because each RemoveMappedVariable changes the
            // mapping collection.
            this.LockForModification(Utils.GetIdentifier(this));

            // ToList copies the mappings first, because evicting a mapped variable can change
            // VariableMappings while the loop runs.
            foreach (MappedVariables mv in MappingHolder.VariableMappings.ToList())
            {
               RemoveMappedVariable(mv);
            }

            // The holder is evicted only after its variables, so the notices sent by
            // RemoveMappedVariable still see a live parent.
            MappingHolder.Evict();
         }

         base.Evict();
      }

      /// <summary>
      /// Gets deletor of the PeerToPeerCommunicationMapping.
      /// </summary>
      /// <returns>Deletor for PeerToPeerCommunicationMapping</returns>
      IDeletor<PeerToPeerCommunicationMapping> IDeletable<PeerToPeerCommunicationMapping>.GetDeletor()
      {
         return this.Parent.Parent;
      }

      /// <summary>
      /// Add empty spaces at the end of variable space of a specified I/O scanner.
      /// </summary>
      /// <param name="clientIoScannerBlock">Selected Partner I/O scanner block to be updated for empty spaces.</param>
      /// <param name="variableUsage">Flag to update for read/write variables of a partner.</param>
      public void AddEmptyVariableSpace(IoScannerBlock clientIoScannerBlock, VariableUsage variableUsage)
      {
         this.LockForModification(Utils.GetIdentifier(this));

         if (IoScannerItems.Contains(clientIoScannerBlock))
         {
            // Any usage other than Read or Write gives -1, so nothing is added on either branch
            // below.
            int totalSize = variableUsage == VariableUsage.Read ? clientIoScannerBlock.TotalReadSize : variableUsage == VariableUsage.Write ? clientIoScannerBlock.TotalWriteSize : -1;

            //// Get Last mapped variables
            MappedVariables lastMapVariables = MappingHolder.VariableMappings.LastOrDefault(p => p.ClientScannerBlock == clientIoScannerBlock && p.VariableUsage == variableUsage);

            if (null != lastMapVariables)
            {
               //// Get current mapped size
               double currentMappedSize = ExecutableHelper.Add(lastMapVariables.Offset, Convert.ToDouble(lastMapVariables.Size, CultureInfo.InvariantCulture));
               // Free space is the block size minus the end of the last mapping; for example, a
               // total of 20 with the last entry at offset 10 and size 4 leaves 6.
               int remainingNewSize = totalSize - (int)currentMappedSize;

               // Zero or negative means the block is full or over-mapped, and nothing is added.
               if (remainingNewSize > 0)
               {
                  //// Empty variable will not be generted for BOOL variable, So need a new bool entry to fit exact size
                  if (lastMapVariables.Name == "Empty" && lastMapVariables.VarType != "BOOL")
                  {
                     lastMapVariables.LockForModification(Utils.GetIdentifier(lastMapVariables));
                     // An existing trailing Empty entry is grown in place, so no second
                     // placeholder is stacked after it.
                     lastMapVariables.Size = Convert.ToString(Convert.ToDouble(lastMapVariables.Size, CultureInfo.InvariantCulture) + remainingNewSize, CultureInfo.InvariantCulture);
                  }
                  else
                  {
                     this.LockForModification(Utils.GetIdentifier(this));
                     int lastBoolindex = MappingHolder.VariableMappings.IndexOf(lastMapVariables);
                     // The new placeholder goes right after the last entry in the list and starts
                     // where that entry ends.
                     MappedVariables @var = this.AddMappedVariable(clientIoScannerBlock, ++lastBoolindex, Convert.ToString(remainingNewSize, CultureInfo.InvariantCulture), "Empty", ExecutableHelper.Add(lastMapVariables.Offset, Convert.ToDouble(lastMapVariables.Size, CultureInfo.InvariantCulture)));
                     @var.VariableUsage = variableUsage;
                     @var.VarType = "Any";
                     @var.Alignment = 1;
                  }
               }
            }
            else if (totalSize - 1 > 0)
            {
               this.LockForModification(Utils.GetIdentifier(this));
               MappedVariables @var = this.AddMappedVariable(clientIoScannerBlock, 0, (totalSize - 1).ToString(CultureInfo.InvariantCulture), "Empty", 1);
               @var.VariableUsage = variableUsage;
               @var.VarType = "Any";
            }

            // The cast requires callers to pass a ClientIoScannerBlock here, even though the
            // parameter type is broader.
            this.UpdateFreeReadWriteSize((ClientIoScannerBlock)clientIoScannerBlock);
         }
      }

      /// <summary>
      /// Update FreeReadWriteSize in partner IO Scanner, which denotes unused size in partner IO scanner.
      /// </summary>
      /// <param name="clientIoScannerBlock">partner Io Scanner Block</param>
      public void UpdateFreeReadWriteSize(ClientIoScannerBlock clientIoScannerBlock)
      {
         if (IoScannerItems.Contains(clientIoScannerBlock))
         {
            clientIoScannerBlock.LockForModification(Utils.GetIdentifier(clientIoScannerBlock));
            // Blocks are matched by Key here, whereas the other methods compare block references.
            IEnumerable<MappedVariables> mapping = this.MappingHolder.VariableMappings.Where(m => m.ClientScannerBlock.Key == clientIoScannerBlock.Key && m.Name == "Empty");

            double rem = 0, wem = 0;
            foreach (MappedVariables mv in mapping)
            {
               switch (mv.VariableUsage)
               {
                  case VariableUsage.Read:
                     // Sizes are stored as invariant-culture strings; only Empty placeholders are
                     // counted, so the sums are the unused read and write space.
                     rem = ExecutableHelper.Add(rem, double.Parse(mv.Size, CultureInfo.InvariantCulture));
                     break;
                  case VariableUsage.Write:
                     wem = ExecutableHelper.Add(wem, double.Parse(mv.Size, CultureInfo.InvariantCulture));
                     break;
               }
            }

            clientIoScannerBlock.FreeReadSize = rem.ToString(CultureInfo.InvariantCulture);
            clientIoScannerBlock.FreeWriteSize = wem.ToString(CultureInfo.InvariantCulture);
         }
      }

      /// <summary>
      /// Removes a variable completely from that index where it is already mapped.
      /// </summary>
      /// <param name="clientIoScannerBlock">The Io Scanner that holds the mapping information.</param>
      /// <param name="startPosition">The start position of the variable to be removed.</param>
      /// <param name="variableUsage">Specifies variable usage, Read or Write.</param>
      /// <returns>The Dictionary of variables that are removed.</returns> 
      public Dictionary<string, MappingInformation> RemoveVariableFromIndex(IoScannerBlock clientIoScannerBlock, int startPosition, VariableUsage variableUsage)
      {
         Dictionary<string, MappingInformation> removedVariables = new Dictionary<string, MappingInformation>();

         this.LockForModification(Utils.GetIdentifier(this));
         if (IoScannerItems.Contains(clientIoScannerBlock))
         {
            //// Get crossing mapped variables at this location
            foreach (MappedVariables mv in MappingHolder.VariableMappings.Where(p => p.ClientScannerBlock == clientIoScannerBlock).Where(p => p.VariableUsage == variableUsage && ExecutableHelper.Add(p.Offset, Convert.ToDouble(p.Size, CultureInfo.InvariantCulture)) > startPosition).ToList())
            {
               RemoveMappedVariable(mv);
               if (mv.Name != "Empty")
               {
                  // Placeholders are not reported. A name that appears twice would make Add throw;
                  // ClientIoScanner -1 marks the variable as unmapped.
                  removedVariables.Add(mv.Name, new MappingInformation() { ClientIoScanner = -1 });
               }
            }
         }

         return removedVariables;
      }

      /// <summary>
      /// Marks the executable and its partner executable as out of date when they are built.
      /// </summary>
      public void SetExecutableOutOfDate()
      {
         if (this.Parent.BuiltState == BuiltState.Built)
         {
            // Only fully built programs are downgraded; any other state is left unchanged.
            this.Parent.SetBuiltState(BuiltState.OutOfDate, true); 
         }

         if (this.PartnerExecutable.BuiltState == BuiltState.Built)
         {
            this.PartnerExecutable.SetBuiltState(BuiltState.OutOfDate, true);
         }
      }

      /// <summary>
      /// This method adds a variable space.
      /// </summary>
      /// <param name="ioScannerClientBlock">ioScannerClientBlock will have this variable mapping.</param>
      /// <param name="index">Index at which this variable has to be mounted.</param>
      /// <param name="size">Size of the variable.</param>
      /// <param name="name">Name of the variable.</param>
      /// <param name="offset">Position of variable in an ioscannerblock.</param>
      /// <returns>The Mapped variable object</returns>
      public MappedVariables AddMappedVariable(IoScannerBlock ioScannerClientBlock, int index, string size, string name, double offset)
      {
         MappedVariables var = new MappedVariables(this, (ClientIoScannerBlock)ioScannerClientBlock, index)
         {
            Size = size,
            Name = name,
            Offset = offset
         };

         // Placeholders are created without a notice; only real variables produce Map and Unmap
         // messages.
         if (var.Name != "Empty")
         {
            NotificationHelper.SendNotification("Map", this.Parent.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is mapped at position {1}", var.Name, var.Offset), this.Parent.EntityType, false);
         }

         return var;
      }

      /// <summary>
      /// This method removes a variable mapping.
      /// </summary>
      /// <param name="variableMapping">Variable to be removed.</param>
      public void RemoveMappedVariable(MappedVariables variableMapping)
      {
         variableMapping.Evict();

         if (variableMapping.Name != "Empty")
         {
            NotificationHelper.SendNotification("Unmap", this.Parent.EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is unmapped from position {1}", variableMapping.Name, variableMapping.Offset), this.Parent.EntityType, false);
         }
      }

      /// <summary>
      ///   Update client io scanner mapping based on updated size of channel.
      /// </summary>
      /// <param name="clientIoScannerBlock"> ClientIoScanner of updated channel. </param>
      public void UpdateVariablesOnChannelUpdate(ClientIoScannerBlock clientIoScannerBlock)
      {
         this.LockForModification(Utils.GetIdentifier(this));
         if (IoScannerItems.Contains(clientIoScannerBlock))
         {
            //// Remove all variable mapping - all readsize and writesize variables
            //// also remove all the empty space allocation - old readsize and writesize
            var removedVariables = this.RemoveVariableFromIndex(clientIoScannerBlock, clientIoScannerBlock.TotalReadSize, VariableUsage.Read);
            // ToDictionary throws if the same name was removed from both read and write.
            removedVariables = removedVariables.Concat(this.RemoveVariableFromIndex(clientIoScannerBlock, clientIoScannerBlock.TotalWriteSize, VariableUsage.Write)).ToDictionary(p => p.Key, p => p.Value);

            //// Add empty space
            this.AddEmptyVariableSpace(clientIoScannerBlock, VariableUsage.Read);
            this.AddEmptyVariableSpace(clientIoScannerBlock, VariableUsage.Write);

            // Programs are marked out of date and clients told only when real variables were lost,
            // not for placeholder changes alone.
            if (removedVariables.Count > 0)
            {
               this.SetExecutableOutOfDate();

               VariableMappingNotification notification = new VariableMappingNotification
               {
                  IsToAll = true,
                  DispatchImmediately = false,
                  SourceExecutableKey = this.Parent.Key,
                  UpdatedVariables = removedVariables,
                  SourceScannerBlockKey = clientIoScannerBlock.Key
               };

               //// to update the transient mapping in all controllers which uses this executable, its a broadcasting.
               SvcExecutionContext.Current.NotifyClient(notification, true);
            }
         }
      }
   }
}
