/*
 * Adapts a FolderRecord to IMultiExternalizable so that the compact XML and CSV serializers can
 * write it; each Write forwards to the record's own WriteXml or WriteCsv.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex
{
    internal class FolderRecordExternalizable : ProcessExpert.Instantiation.IMultiExternalizable
    {
        /// <summary>
        /// The wrapped record, set once in the constructor and used by both Write methods.
        /// </summary>
        private ProcessExpert.Instantiation.FolderRecord folderRecord;

        public FolderRecordExternalizable(ProcessExpert.Instantiation.FolderRecord folderRecord)
        {
            this.folderRecord = folderRecord;
        }

        public void Read(CompactXmlDeserializer reader)
        {
            throw new System.NotImplementedException();
        }

        public void Read(XmlDeserializer reader)
        {
            throw new System.NotImplementedException();
        }

        public void Write(CompactXmlSerializer writer)
        {
            this.folderRecord.WriteXml(writer);
        }

        public void Write(CsvSerializer writer)
        {
            this.folderRecord.WriteCsv(writer);
        }
    }
}
