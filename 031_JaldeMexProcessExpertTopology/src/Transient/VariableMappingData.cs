/*
 * Plain holder for the same variable fields as MappedVariableRecord, without a constructor or
 * externalization.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    public class VariableMappingData
    {
        public string VariableName { get; set; }
        public string VariableType { get; set; }
        public bool DdtType { get; set; }
        public string VariableSignature { get; set; }
        public string VariableSize { get; set; }
        public string VariablePosition { get; set; }
    }
}
