/*
 * Non-undoable command that saves, renames or saves-as the target template through Root, then
 * clears the caller's undo stack for the current database. Its Notification is never null, so
 * execution always takes Command's notification and audit progress path, labelled Save or Save as
 * from IsSaveAs.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System;
   using System.Collections.Generic;
   using System.Diagnostics.CodeAnalysis;
   using System.Linq;
   using System.Runtime.Serialization;
   using Core;
   using Data;
   using FoundationEssentials;

   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [SkipUndo]
   public class SaveTemplate : Command<SaveTemplateResult>
   {
      /// <inheritdoc/>
      protected override Core.TransientNotification Notification => 
         !this.IsSaveAs ? new TransientNotification("Save", Helper.Format(this.NewIdentifier, this.NewVersion.ToString()), "Save") 
                        : new TransientNotification("Save as", Helper.Format(this.NewIdentifier, this.NewVersion.ToString()), "Save as");

      /// <summary>
      /// Entries that are not Group are dropped before use; a null list throws when Handle filters
      /// it.
      /// </summary>
      [DataMember]
      public IList<Entity> Locations { get; set; }

      [DataMember]
      public BaseTemplate Original { get; set; }

      /// <summary>
      /// Must be non-null, because Notification calls ToString on it before Handle runs.
      /// </summary>
      [DataMember]
      public Version NewVersion { get; set; }
      
      [DataMember]
      public string NewIdentifier { get; set; }

      [DataMember]
      public string NewChangeDescription { get; set; }

      [DataMember]
      public StateType NewState { get; set; }

      [DataMember]
      public StateType OldState { get; set; }

      /// <summary>
      /// Takes precedence over IsRenamed; with both set, save-as runs.
      /// </summary>
      [DataMember]
      public bool IsSaveAs { get; set; }

      [DataMember]
      public bool IsRenamed { get; set; }

      /// <summary>
      /// Used only by the plain save branch.
      /// </summary>
      [DataMember]
      public bool IsTemplateModified { get; set; } 

      /// <summary>
      /// Used only by the save-as branch, together with OldState.
      /// </summary>
      [DataMember]
      public bool Extend { get; set; }


      [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
      public override SaveTemplateResult Handle()
      {
         SaveTemplateResult result;
         // Each branch passes a different set of arguments: save-as adds OldState and Extend,
         // plain save adds IsTemplateModified, and rename uses neither.
         if (this.IsSaveAs)
         {
            result = Root.SaveTemplateAs((BaseTemplate)this.Target, this.Original, this.Locations.OfType<Group>().ToList(), this.NewIdentifier, this.NewVersion, this.NewState, this.OldState, this.NewChangeDescription, this.Extend);
         }
         else if (this.IsRenamed)
         {
            result = Root.RenameTemplate((BaseTemplate)this.Target, this.Original, this.Locations.OfType<Group>().ToList(), this.NewIdentifier, this.NewVersion, this.NewState, this.NewChangeDescription);
         }
         else
         {
            result = Root.SaveTemplate((BaseTemplate)this.Target, this.Original, this.Locations.OfType<Group>().ToList(), this.NewIdentifier, this.NewVersion, this.NewState, this.NewChangeDescription, this.IsTemplateModified);
         }

         // Runs only after a save that did not throw; if no undo provider exists for the database,
         // the null-conditional call skips the clearing.
         FoundationEssentials.Services.SvcExecutionContext.Current.ServiceHub.UndoRedoServiceProvider
            .Get(FoundationEssentials.Services.SvcExecutionContext.Current.Info.InvocationInfo.Database)
            ?.ClearStackForFrame(FoundationEssentials.Services.SvcExecutionContext.Current.Info.InvocationInfo.CallerId, true);

         return result;
      }
   }
}
