/*
 * Captures an instance interface's alias, identifier and parent path as strings and externalizes
 * them as three required values. The constructor turns a null identifier into an empty string and
 * converts "|" separators to backslashes. Write sends an empty string when no path was set.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    public class InterfaceRecord : IExternalizable
    {
        private const string PathLabel = "Path";

        public string Alias { get; private set; }

        public string Identifier { get; private set; }

        public string Path { get; private set; }

        public InterfaceRecord(InstanceInterface @interface)
        {
            this.Alias = @interface.Alias;
            this.Identifier = @interface.Identifier ?? string.Empty;
            // When ParentPath is empty, Path stays null. Write then emits an empty string, so an
            // empty path and a missing path are written the same way.
            if (@interface.ParentPath.Length != 0)
            {
                this.Path = @interface.ParentPath.Replace("|", "\\");
            }
        }

        public void Read(IReader reader)
        {
            this.Alias = reader.Read<string>("Alias", ValueMode.Required);
            this.Identifier = reader.Read<string>("Identifier", ValueMode.Required);
            this.Path = reader.Read<string>(PathLabel, ValueMode.Required);
        }

        public void Write(IWriter writer)
        {
            writer.Write<string>("Alias", this.Alias, ValueMode.Required);
            writer.Write<string>("Identifier", this.Identifier, ValueMode.Required);
            writer.Write<string>(PathLabel, this.Path ?? string.Empty, ValueMode.Required);
        }
    }
}
