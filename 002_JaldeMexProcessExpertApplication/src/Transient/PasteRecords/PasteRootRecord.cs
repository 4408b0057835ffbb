namespace JaldeMex.ProcessExpert.Application.Transient.PasteRecords
{
  using System.Collections.Generic;

  using JaldeMex.ProcessExpert.Data.Externalization;

  using System.Xml.Linq;

  /// <summary>
   /// Represents root instance
   /// </summary>
   public class PasteRootRecord : IExternalizable
   {      
      /// <summary>
      /// Gets or sets the instances.
      /// </summary>
      public IList<PasteApplicationInstanceRecord> Instances { get; private set; }

      /// <summary>
      /// Gets or sets the folders.
      /// </summary>
      public IList<PasteApplicationFolderRecord> Folders { get; private set; }
      
      /// <summary>
      /// Initializes a new instance of the 
      /// <see cref="PasteRootRecord"/> class.
      /// </summary>
      public PasteRootRecord()
      {
         // Both lists start empty, so Paste and Write never meet null on a freshly built record.
         this.Folders = new List<PasteApplicationFolderRecord>();
         this.Instances = new List<PasteApplicationInstanceRecord>();
      }
      
      /// <summary>
      /// Adds the folder.
      /// </summary>
      /// <param name="folder">The folder.</param>
      /// <param name="linkedInstances">The linked instances with their paste records.</param>
      public void AddFolder(ApplicationFolder folder, Dictionary<ApplicationInstance, PasteApplicationInstanceRecord> linkedInstances)
      {
         // Folder records capture their own content, using the shared linkedInstances map.
         this.Folders.Add(new PasteApplicationFolderRecord(folder, linkedInstances));
      }

      /// <summary>
      /// Adds the instance.
      /// </summary>
      /// <param name="instance">The instance.</param>
      /// <returns>PasteApplicationInstanceRecord.</returns>
      public PasteApplicationInstanceRecord AddInstance(ApplicationInstance instance)
      {
         var app = new PasteApplicationInstanceRecord(instance);
         this.Instances.Add(app);
         return app;
      }

      /// <summary>
      /// Pastes the specified parent.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="listOfLinkedInstances">The list of linked instances.</param>
      /// <param name="xmlElement">The XML element.</param>
      public void Paste(ApplicationFolder parent, Dictionary<PasteApplicationInstanceRecord, ApplicationInstance> listOfLinkedInstances, XElement xmlElement)
      {
         // All instances are pasted before any folder, so top-level renames are settled first.
         if (this.Instances != null)
         {
            foreach (PasteApplicationInstanceRecord record in this.Instances)
            {
               // create an instance and also creates the list of linked instances
               record.Paste(parent, listOfLinkedInstances, xmlElement);
            }
         }

         // Folders paste into the same parent and add to the same link map and rename report.
         if (this.Folders != null)
         {
            foreach (PasteApplicationFolderRecord folderRecord in this.Folders)
            {
               // create an folder and also creates the list of linked instances
               folderRecord.Paste(parent, listOfLinkedInstances, xmlElement);
            }
         }
      }

      #region IExternalizable Members
      /// <summary>
      /// Reads the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      public void Read(IReader reader)
      {
         // A missing list in the stream becomes an empty list, keeping the non-null rule the
         // constructor sets up.
         this.Instances = reader.Read<IList<PasteApplicationInstanceRecord>>("Instances") ?? new List<PasteApplicationInstanceRecord>();
         this.Folders = reader.Read<IList<PasteApplicationFolderRecord>>("Folders") ?? new List<PasteApplicationFolderRecord>();
      }

      /// <summary>
      /// Writes the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      public void Write(IWriter writer)
      {
         // Key names must match Read exactly.
         writer.Write<IList<PasteApplicationInstanceRecord>>("Instances", this.Instances);
         writer.Write<IList<PasteApplicationFolderRecord>>("Folders", this.Folders);            
      }      
      #endregion
   }
}
