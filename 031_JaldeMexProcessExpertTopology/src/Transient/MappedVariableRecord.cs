/*
 * Describes one mapped variable (name, position, type, signature, size and a DDT flag) and
 * externalizes it as named values. Read fills the same properties that Write takes them from.
 */
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    public class MappedVariableRecord : IExternalizable
    {
        /// <summary>
        /// The first five arguments are all strings, in the order name, position, type, signature,
        /// size, so swapping two of them still compiles.
        /// </summary>
        public MappedVariableRecord(string name, string position, string type, string signature, string size, bool ddtType)
        {
            VariableName = name;
            VariablePosition = position;
            VariableSignature = signature;
            VariableSize = size;
            VariableType = type;
            DdtType = ddtType;
        }

        public string VariableName { get; set; }

        public string VariableType { get; set; }

        public bool DdtType { get; set; }

        public string VariableSignature { get; set; }

        public string VariableSize { get; set; }

        public string VariablePosition { get; set; }

        /// <summary>
        /// UniqueIdentifier is not written or read, so after Read it keeps whatever value the
        /// instance already had.
        /// </summary>
        public string UniqueIdentifier { get; set; }

        public void Write(IWriter writer)
        {
            // Each key must match its counterpart in Read; the size is stored and read back as a
            // string, not a number.
            writer.Write("VariableName", VariableName);
            writer.Write("VariablePosition", VariablePosition);
            writer.Write("VariableSignature", VariableSignature);
            writer.Write("VariableType", VariableType);
            writer.Write("DdtType", DdtType);
            writer.Write("VariableSize", VariableSize);
        }

        public void Read(IReader reader)
        {
            VariableName = reader.Read<string>("VariableName");
            VariablePosition = reader.Read<string>("VariablePosition");
            VariableSignature = reader.Read<string>("VariableSignature");
            VariableType = reader.Read<string>("VariableType");
            DdtType = reader.Read<bool>("DdtType");
            VariableSize = reader.Read<string>("VariableSize");
        }
    }
}
