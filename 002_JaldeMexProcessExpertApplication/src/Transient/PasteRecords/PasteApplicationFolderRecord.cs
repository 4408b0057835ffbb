/*
 * Copies an application folder tree and pastes it elsewhere. The constructor snapshots a folder
 * recursively, with one record per instance and one child record per subfolder. It also collects
 * instances that have interface links into a dictionary shared by the whole tree. Paste recreates
 * the tree under a new parent with a unique name. It adds a rename note to an XML summary and
 * pastes instances before subfolders. Read and Write serialize the child lists under "Instances"
 * and "Folders".
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient.PasteRecords;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Application.Transient.PasteRecords
{
    public class PasteApplicationFolderRecord : PasteFolderRecord
    {

        public string GraphicalLocation { get; set; }
        public IList<PasteApplicationFolderRecord> ChildFolderRecords { get; private set; }
        public IList<PasteApplicationInstanceRecord> ChildInstanceRecords { get; private set; }

        /// <summary>
        /// linkedInstances is shared by every level of the recursion, and an instance is added only
        /// the first time it is seen.
        /// </summary>
        public PasteApplicationFolderRecord(ApplicationFolder applicationFolder, Dictionary<ApplicationInstance, PasteApplicationInstanceRecord> linkedInstances) : base(applicationFolder)
        {
            ChildInstanceRecords = new List<PasteApplicationInstanceRecord>();
            if (applicationFolder.Instances.Count > 0)
            {
                foreach (ApplicationInstance applicationInstance in applicationFolder.Instances)
                {
                    PasteApplicationInstanceRecord pasteApplicationInstanceRecord = new PasteApplicationInstanceRecord(applicationInstance);
                    ChildInstanceRecords.Add(pasteApplicationInstanceRecord);
                    if(applicationInstance.InterfaceLinks.Count > 0 && !linkedInstances.ContainsKey(applicationInstance))
                    {
                        linkedInstances.Add(applicationInstance, pasteApplicationInstanceRecord);
                    }
                }
            }

            // Recurses into every subfolder; each subfolder must be an ApplicationFolder, or the
            // cast throws.
            ChildFolderRecords = applicationFolder.Folders.Select(subFolder => new PasteApplicationFolderRecord((ApplicationFolder)subFolder, linkedInstances)).ToList();
        }

        public void Paste(ApplicationFolder parent, Dictionary<PasteApplicationInstanceRecord, ApplicationInstance> listOfLinkedInstances, XElement xmlElement)
        {
            // Dashes in the identifier become underscores before a unique name is asked for, and
            // the result names the new folder.
            string uniqueFolderIdentifier = parent.GetFolderUniqueIdentifierForPasteAndMove(Identifier.Replace('-', '_'), -1L);
            // Compares against the original Identifier, so a change from only the dash
            // replacement, such as "A-1" to "A_1", is still reported as a rename.
            if (Identifier != uniqueFolderIdentifier)
            {
                XElement xmlEntityElement = new XElement("Entity");
                XAttribute xmlApplicationFolderPath = new XAttribute("Path", parent.FullPath);
                XAttribute xmlApplicationFolderDescription = new XAttribute("Description", string.Format(CultureInfo.InvariantCulture, "{0} is renamed to {1}.", Identifier, uniqueFolderIdentifier));
                xmlEntityElement.Add(xmlApplicationFolderPath);
                xmlEntityElement.Add(xmlApplicationFolderDescription);
                xmlElement.Add(xmlEntityElement);
            }

            ApplicationFolder childFolder = null;
            // Creates the folder at a position index when a graphical location was read; otherwise
            // it creates the folder with the "Create" action.
            if (!string.IsNullOrWhiteSpace(GraphicalLocation))
            {
                // Throws FormatException if the stored value is not a whole number in invariant
                // format.
                Int32 graphicalLocation = Int32.Parse(GraphicalLocation, CultureInfo.InvariantCulture);
                int index = ApplicationFolder.GetFolderInsertIndex(parent, graphicalLocation, 0, true);
                childFolder = parent.CreateFolder(uniqueFolderIdentifier, index);
            }
            else
            {
                childFolder = parent.CreateFolder(uniqueFolderIdentifier, "Create");
            }

            // Values are copied and the children are pasted only when a folder was created.
            if(childFolder != null)
            {
                SetValues(parent, childFolder);
                PasteChidren(childFolder, listOfLinkedInstances, xmlElement);
            }
        }

        /// <summary>
        /// Pastes all instance records first, then the subfolders, each into the newly created
        /// folder. The same linked-instance dictionary and XML summary pass down every level.
        /// </summary>
        private void PasteChidren(ApplicationFolder parent, Dictionary<PasteApplicationInstanceRecord, ApplicationInstance> listOfLinkedInstances, XElement element)
        {
            foreach (PasteApplicationInstanceRecord pasteApplicationInstanceRecord in ChildInstanceRecords)
            {

                pasteApplicationInstanceRecord.Paste(parent, listOfLinkedInstances, element);
            }

            foreach (PasteApplicationFolderRecord pasteApplicationFolderRecord in ChildFolderRecords)
            {
                pasteApplicationFolderRecord.Paste(parent, listOfLinkedInstances, element);
            }
        }


        public override void Read(IReader reader)
        {
            base.Read(reader);
            // A missing list reads as an empty list, so PasteChidren can loop without null checks.
            ChildInstanceRecords = reader.Read<List<PasteApplicationInstanceRecord>>("Instances") ?? new List<PasteApplicationInstanceRecord>();
            ChildFolderRecords = reader.Read<List<PasteApplicationFolderRecord>>("Folders") ?? new List<PasteApplicationFolderRecord>();
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            // Nested records write themselves in turn, so the whole subtree is serialized.
            writer.Write("Instances", ChildInstanceRecords);
            writer.Write("Folders", ChildFolderRecords);
        }

        protected override void ReadAdditionalProperties(IReader reader)
        {
            base.ReadAdditionalProperties(reader);
            // Optional, so data without this value leaves GraphicalLocation null and Paste uses
            // the "Create" path.
            GraphicalLocation = reader.Read<string>("GraphicalLocation", ValueMode.OptionalValue);
        }
    }
}
