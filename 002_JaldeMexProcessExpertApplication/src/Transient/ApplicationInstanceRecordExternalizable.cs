/*
 * Adapts an ApplicationInstanceRecord to the multi-format externalization interface for output
 * only. Both Write overloads hand the writer to the record's own XML or CSV method, while both
 * Read overloads throw NotSupportedException, so a record can be written out through this wrapper
 * but never read back.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public class ApplicationInstanceRecordExternalizable : IMultiExternalizable
    {
        private ApplicationInstanceRecord applicationInstanceRecord;

        public ApplicationInstanceRecordExternalizable(ApplicationInstanceRecord applicationInstanceRecord)
        {
            this.applicationInstanceRecord = applicationInstanceRecord;
        }

        public void Read(CompactXmlDeserializer reader)
        {
            throw new System.NotSupportedException();
        }

        public void Read(XmlDeserializer reader)
        {
            throw new System.NotSupportedException();
        }

        public void Write(CompactXmlSerializer writer)
        {
            // The record writes all the compact XML itself; this wrapper adds no elements of its
            // own.
            applicationInstanceRecord.WriteXml(writer);
        }

        public void Write(CsvSerializer writer)
        {
            applicationInstanceRecord.WriteCsv(writer);
        }
    }
}
