namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.Data.Externalization;

    /// <summary>
    /// Class that holds the categories and the parameters under them
    /// </summary>
    public class CategorizedParameters : IExternalizable, IMultiExternalizable
    {
        /// <summary>
        /// Holds the list of parameterRecords
        /// </summary>
        private IList<ParameterRecord> parameterRecords;

        /// <summary>
        /// Gets or sets Category
        /// </summary>
        public string Category { get; set; }

        /// <summary>
        /// Gets the parameter record
        /// </summary>
        public IList<ParameterRecord> ParameterRecords
        {
            get { return this.parameterRecords; }
        }

        /// <summary>
        /// Writes the record to the writer.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void Write(IWriter writer)
        {
            ((IMultiExternalizable)this).Write((dynamic)writer);
        }

        #region Write 

        /// <summary>
        /// Save data to the specified Xml serializer.
        /// </summary>
        /// <param name="writer">The Xml writer.</param>
        void IMultiExternalizable.Write(CompactXmlSerializer writer)
        {
            writer.Write("Name", this.Category, ValueMode.Required);
            // ParameterRecords is null until Read or InitializeParameterRecords has run, and
            // enumerating it before then throws.
            foreach (ParameterRecord parameterRecord in this.ParameterRecords)
            {
                writer.Write("Parameter", parameterRecord);
            }
        }

        /// <summary>
        /// Save data to the specified Csv serializer.
        /// </summary>
        /// <param name="writer">The Csv writer.</param>
        void IMultiExternalizable.Write(CsvSerializer writer)
        {
            // CSV output is ordered by Identifier, so the parameter columns come out in the same
            // order whatever order the list holds. XML output keeps list order.
            foreach (ParameterRecord parameterRecord in this.ParameterRecords.OrderBy(p => p.Identifier))
            {
                writer.Write("Parameter", parameterRecord);
            }
        }
        #endregion
        #region Read 

        /// <summary>
        /// Reads record from reader.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void Read(IReader reader)
        {
            List<ParameterRecord> list = new List<ParameterRecord>();
            if (reader is XmlDeserializer)
            {
                this.Category = reader.Read<string>("Name", ValueMode.Required);
                // Parameter elements are read until the reader returns null, so a category with
                // none ends with an empty list.
                ParameterRecord parameterRecord = reader.Read<ParameterRecord>("Parameter");
                while (parameterRecord != null)
                {
                    list.Add(parameterRecord);
                    parameterRecord = reader.Read<ParameterRecord>("Parameter");
                }
            }
            else
            {
                // A CSV call yields exactly one record, taken from the column named by the current
                // ElementHeader.
                string element = ((CsvDeserializer)reader).ElementHeader;
                ParameterRecord parameterRecord = reader.Read<ParameterRecord>(element, ValueMode.Required);
                list.Add(parameterRecord);
            }

            // This replaces any earlier list rather than appending to it.
            this.parameterRecords = list;
        }

        /// <summary>
        /// Initialize the Parameter Record
        /// </summary>
        /// <param name="listOfParameterRecords">The lis of parameter records</param>
        public void InitializeParameterRecords(IList<ParameterRecord> listOfParameterRecords)
        {
            // This keeps the caller's list itself, so changes made to it afterwards show through
            // ParameterRecords.
            this.parameterRecords = listOfParameterRecords;
        }

        /// <summary>
        /// Reads data from the specified Xml deserializer.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        void IMultiExternalizable.Read(CompactXmlDeserializer reader)
        {
            throw new System.NotSupportedException();
        }

        /// <summary>
        /// Reads data from the specified Xml deserializer.
        /// </summary>
        /// <param name="reader">The Xml reader.</param>
        void IMultiExternalizable.Read(XmlDeserializer reader)
        {
            throw new System.NotSupportedException();
        }

        #endregion

    }
}
