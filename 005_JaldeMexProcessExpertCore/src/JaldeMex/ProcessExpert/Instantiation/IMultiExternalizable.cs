/*
 * Contract for objects that write themselves as compact XML or CSV and read themselves back from
 * compact or plain XML.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation
{
    public interface IMultiExternalizable
    {
        void Write(CompactXmlSerializer writer);
        void Write(CsvSerializer writer);
        void Read(CompactXmlDeserializer reader);
        void Read(XmlDeserializer reader);
    }
}
