/*
 * Wraps an ApplicationFolderRecord so it can be externalized, passing compact XML output to the
 * record's WriteXML and CSV output to its WriteCSV.
 */
namespace JaldeMex.ProcessExpert.Application.Transient
{
    using Data.Externalization;
    using Instantiation;
    using System;
   
   public class ApplicationFolderRecordExternalizable : IMultiExternalizable
    {
        /// <summary>
        /// Set once by the constructor; both Write overloads delegate to it.
        /// </summary>
        ApplicationFolderRecord applicationFolderRecord;

        public ApplicationFolderRecordExternalizable(ApplicationFolderRecord applicationFolderRecord)
        {
            this.applicationFolderRecord = applicationFolderRecord;
        }

        public void Read(CompactXmlDeserializer reader)
        {
            throw new NotImplementedException();
        }

        public void Read(XmlDeserializer reader)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The wrapper adds nothing around the record's own output.
        /// </summary>
        public void Write(CompactXmlSerializer writer)
        {
            applicationFolderRecord.WriteXML(writer);
        }

        public void Write(CsvSerializer writer)
        {
            applicationFolderRecord.WriteCSV(writer);
        }
    }
}
