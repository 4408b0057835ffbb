namespace JaldeMex.ProcessExpert.Application.Transient.PasteRecords
{
   using System.Collections.Generic;
   using System.Globalization;
   using System.Xml.Linq;
   using Core;
   using JaldeMex.ProcessExpert.FoundationEssentials.Services;
   using JaldeMex.ProcessExpert.Instantiation;
   using JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords;
   using InstanceHelper = JaldeMex.ProcessExpert.Application.InstanceHelper;

   /// <summary>
   /// Represents a PasteRecord for application instance
   /// </summary>
   public class PasteApplicationInstanceRecord : PasteInstanceRecord
   {
      /// <summary>
      /// Gets or sets a value indicating whether this instance is hierarchical.
      /// </summary>
      public bool IsHierarchical { get; private set; }

      /// <summary>
      /// Initializes a new instance of the 
      /// <see cref="PasteApplicationInstanceRecord"/> class.
      /// </summary>
      /// <param name="appInstance">The app instance.</param>
      public PasteApplicationInstanceRecord(ApplicationInstance appInstance)
         : base(appInstance)
      {
         this.IsHierarchical = appInstance.IsHierarchical;
      }

      /// <summary>
      /// Pastes the specified parent.
      /// </summary>
      /// <param name="parent">The parent.</param>
      /// <param name="listOfLinkedInstances">The list of linked instances.</param>
      /// <param name="xmlElement">The XML element.</param>
      public void Paste(
         ApplicationFolder parent,
         Dictionary<PasteApplicationInstanceRecord, ApplicationInstance> listOfLinkedInstances,
         XContainer xmlElement)
      {
         // The name stored in the record, before any change needed to make it unique under the new
         // parent.
         string originalInstanceName = base.RetrieveName();
         // The unique-name helper may return a different name when the parent already holds a
         // clashing one; that difference is what triggers the rename entry below.
         string instanceName = IdentifierManager.GetInstanceUniqueNameForPaste(parent, originalInstanceName, base.TemplateIdentifier, this.IsHierarchical);
         
         // Only renamed items go into the report, so an unchanged paste adds nothing to
         // xmlElement.
         if (originalInstanceName != instanceName)
         {
            // Each rename becomes an Entity element whose Path is the parent folder, not the
            // instance, with a sentence naming the old and new identifiers.
            XElement element = new XElement("Entity");
            XAttribute path = new XAttribute("Path", parent.FullPath);
            XAttribute destription = new XAttribute("Description", string.Format(CultureInfo.InvariantCulture, "{0} is renamed to {1}.", originalInstanceName, instanceName));
            element.Add(path);
            element.Add(destription);
            xmlElement.Add(element);
         }

         ApplicationInstance instance = null;
         if (!parent.TryCreateInstance(base.TemplateIdentifier, base.TemplateVersion, instanceName, this.IsHierarchical, out instance))
         {
            // Reached when creation fails; instance may still be null here, and the null check
            // below then skips every later step.
            InstanceHelper.NotifyUniquenessViolation(instance);
         }

         if (instance != null)
         {
            this.SetValues(parent, instance);

            // need to create the links later, when all the instances are created
            // after the paste
            if (base.Links != null && base.Links.Count > 0)
            {
               // Links are recreated only after every instance exists, so the record is kept
               // together with its new instance; adding the same record twice would throw, because
               // Dictionary.Add rejects duplicate keys.
               listOfLinkedInstances.Add(this, instance);
            }
            
            // Unloaded once its values are set and its link entry is recorded.
            instance.Unload(false);
         }
      }

      #region IExternalizable Members

      /// <summary>
      /// Called by Read method to add the subtype to be read..
      /// </summary>
      /// <param name="reader">The reader.</param>
      protected override void OnReadAttributes(Data.Externalization.IReader reader)
      {
         base.OnReadAttributes(reader);

         // Must mirror the write below in name and mode, or stored paste records will not
         // round-trip.
         this.IsHierarchical = reader.Read<bool>("IsHierarchical", Data.Externalization.ValueMode.NotNull);
      }

      /// <summary>
      /// Called by Write method to add the subtype to be saved..
      /// </summary>
      /// <param name="writer">The writer.</param>
      protected override void OnWriteAttributes(Data.Externalization.IWriter writer)
      {
         base.OnWriteAttributes(writer);

         writer.Write<bool>("IsHierarchical", this.IsHierarchical, Data.Externalization.ValueMode.NotNull);
      }
      #endregion
   }
}
