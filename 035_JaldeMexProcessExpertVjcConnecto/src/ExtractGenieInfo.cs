using System;
using System.Runtime.Serialization;
using System.Xml;
using JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Extracts the genie catalog of the project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ExtractGenieInfo : UpgradeProject
    {
        /// <summary>
        /// Executes upgrade commands on a controlled project.
        /// </summary>
        /// <param name="project">The project.</param>
        protected override void UpgradedExecute(VjcProject project)
        {
            // The catalog is always written to catalog.xml in the project folder, replacing any
            // earlier file there.
            var path = System.IO.Path.Combine(LocalPath, "catalog.xml");
            var settings = new XmlWriterSettings
            {
                Indent = true, IndentChars = "  "
            };

            // The using block closes the writer, so the file is complete on disk before it is
            // added to the content.
            using (var catalogStream = XmlWriter.Create(path, settings))
            {
                // Every element opened through a Closure is ended in its Dispose, so the document
                // end below finds no element still open.
                catalogStream.WriteStartDocument();
                this.DumpCatalog(project, catalogStream);
                catalogStream.WriteEndDocument();
            }

            // Once generated, add the catalog.xml to the content.
            if (!this.Exists("catalog.xml"))
            {
                // Added only when absent, so running the export again does not add catalog.xml to
                // the content twice.
                this.Add("catalog.xml");
            }
        }

        /// <summary>
        /// Creates a single level closure to simplify the reading and writing of XML containers
        /// </summary>
        internal class Closure : IDisposable
        {
            private readonly XmlWriter xmlWriter;

            /// <summary>
            /// Opens an element at construction and ends it in Dispose, so nesting using blocks
            /// mirrors the nesting of the XML.
            /// </summary>
            public Closure(XmlWriter writer, string type)
            {
                this.xmlWriter = writer;
                writer.WriteStartElement(type);
            }

            public Closure(XmlWriter writer, string type, string identifier)
                : this(writer, type)
            {
                // The attribute is written right after the start element, while it can still be
                // attached to that element.
                writer.WriteAttributeString("Identifier", identifier);
            }

            /// <summary>
            /// Clean up at the end of a using statement
            /// </summary>
            public void Dispose()
            {
                // Dispose must run exactly once per Closure; a second call would end an element
                // that belongs to the parent.
                this.xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Dumps the catalog.
        /// </summary>
        /// <param name="project">The project.</param>
        /// <param name="catalogStream">The catalog stream.</param>
        private void DumpCatalog(VjcProject project, XmlWriter catalogStream)
        {
            // Layout is Catalog > Library (Identifier = library name) > one entry per genie,
            // written by the helper.
            using (new Closure(catalogStream, "Catalog"))
            {
                foreach (var library in project.EnumerateLibraries())
                {
                    using (new Closure(catalogStream, "Library", library.Name))
                    {
                        foreach (var genie in library.EnumerateGenies())
                        {
                            this.DumpGenie(catalogStream, genie);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dumps the genie.
        /// </summary>
        /// <param name="catalogStream">The catalog stream.</param>
        /// <param name="genie">The genie.</param>
        private void DumpGenie(XmlWriter catalogStream, Genie genie)
        {
            // The helper writes this genie's entry and returns the path of its image, which is
            // then added to the content.
            var path = VmCommandsHelper.GetPngPath(catalogStream, genie, this.Connector, this.LocalPath);
            if (!this.Exists(path))
            {
                // Adding only when absent keeps a shared image from being listed twice.
                this.Add(path);
            }
        }
    }
}
