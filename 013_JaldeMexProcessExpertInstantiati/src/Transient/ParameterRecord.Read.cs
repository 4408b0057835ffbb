namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    using Data.Externalization;

    public partial class ParameterRecord
    {
        /// <summary>
        /// Both XML readers go through Read(IReader), which reads Identifier and Value as
        /// attributes.
        /// </summary>
        void IMultiExternalizable.Read(CompactXmlDeserializer reader)
        {
            this.Read((IReader)reader);
        }

        void IMultiExternalizable.Read(XmlDeserializer reader)
        {
            this.Read((IReader)reader);
        }
    }
}
