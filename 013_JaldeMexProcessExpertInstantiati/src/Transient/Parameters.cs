/*
 * Groups parameter records into categories, with a "$System" category kept apart from the rest.
 * `Read` first builds "$System" from XML Parameter elements and then adds each Category element.
 * From CSV it reads only the three system columns. `Write` emits the "$System" records first as
 * Parameter elements, then the other categories sorted by name, which mirrors the order `Read`
 * expects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public class Parameters: IExternalizable
    {

        private const string CategoryLabel = "Category";

        private IList<CategorizedParameters> categories;

        public IList<CategorizedParameters> Categories
        {
            get
            {
                return this.categories;
            }
        }

        public Parameters(IEnumerable<CategorizedParameters> categories)
        {
            // A list that is passed in is kept as is, and any other sequence is copied into a new
            // list.
            var categorizedParameters = categories as IList<CategorizedParameters>;
            this.categories = categorizedParameters ?? categories.ToList();
        }

        public void Read(IReader reader)
        {
            // `Read` replaces whatever categories the constructor set.
            this.categories = new List<CategorizedParameters>();
            //All system parameters should be read to treat or not their update.
            CategorizedParameters systemCategory = new CategorizedParameters { Category = "$System" };
            systemCategory.InitializeParameterRecords(new List<ParameterRecord>());

            var deserializer = reader as XmlDeserializer;
            if (deserializer != null)
            {
                // Reads Parameter elements until the reader returns null.
                for (var parameterRecord = reader.Read<ParameterRecord>("Parameter"); parameterRecord != null;
                    parameterRecord = reader.Read<ParameterRecord>("Parameter"))
                {
                    systemCategory.ParameterRecords.Add(parameterRecord);
                }
                // "$System" is added before the named categories, so it is always first after an
                // XML read.
                this.Categories.Add(systemCategory);

                for (var category = reader.Read<CategorizedParameters>(CategoryLabel); category != null;
                            category = reader.Read<CategorizedParameters>(CategoryLabel))
                {
                    this.Categories.Add(category);
                }
            }
            else
            {
                // Only these three CSV columns are read here; every other header is skipped.
                List<object> systemHeaders = new List<object> { "$InstanceName", "$Description", "$Area" };

                // This cast throws `InvalidCastException` for any reader that is neither
                // `XmlDeserializer` nor `CsvDeserializer`.
                var csvDeserializer = (CsvDeserializer)reader;
                if (csvDeserializer != null && csvDeserializer.Headers.Count() > 0)
                {
                    foreach (var header in csvDeserializer.Headers)
                    {
                        if (systemHeaders.Contains(header))
                        {
                            // Must be set before the read, because `ParameterRecord.Read` takes
                            // both its identifier and its value column from `ElementHeader`.
                            csvDeserializer.ElementHeader = header.ToString();
                            systemCategory.ParameterRecords.Add(reader.Read<ParameterRecord>(header.ToString(), Constants.ValueMode.M));
                        }
                    }
                }
                // "$System" is added even when no system column was found, so `Categories` is
                // never empty after a CSV read.
                this.Categories.Add(systemCategory);
            }
        }

        public void Write(IWriter writer)
        {
            var systemCategory = this.Categories.FirstOrDefault(cat => cat.Category == "$System");
            if (systemCategory != null && systemCategory.ParameterRecords != null)
            {
                foreach (var parameterRecord in systemCategory.ParameterRecords)
                {
                    writer.Write("Parameter", parameterRecord);
                }
            }

            // Ordered by category name, so output order does not depend on insertion order.
            var orderedCategories = this.Categories.Where(cat => cat.Category != "$System").ToList().OrderBy(p => p.Category);
            foreach (var category in orderedCategories)
            {
                writer.Write(CategoryLabel, category);
            }
        }
    }
}
