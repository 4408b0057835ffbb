/*
 * Name and value string pair that writes both fields under the keys Name and Value and reads them
 * back under the same keys.
 */
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    public class XProperty : IExternalizable
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public void Write(IWriter writer)
        {
            writer.Write("Name", Name);
            writer.Write("Value", Value);
        }

        public void Read(IReader reader)
        {
            Name = reader.Read<string>("Name");
            Value = reader.Read<string>("Value");
        }
    }
}
