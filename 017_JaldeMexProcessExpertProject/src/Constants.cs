namespace JaldeMex.ProcessExpert.Project
{
    using System;
    using ProcessExpert;

    /// <summary>
    /// Project constants.
    /// </summary>
    public static class Constants
    {
        #region Public Fields

        /// <summary>
        /// The project.
        /// </summary>
        public const string Project = "Project";

        /// <summary>
        /// Represents identifier property
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Represents the description property
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Compile error string
        /// </summary>
        public const string CompileError = "CompileError";

        /// <summary>
        /// The auto generate string
        /// </summary>
        public const string AutoAssign = "AutoAssignFacets";

        /// <summary>
        /// Auto generate string
        /// </summary>
        public const string AutoGenerate = "AutoGenerateContainers";

        /// <summary>
        /// Internal order string
        /// </summary>
        public const string InternalOrder = "InternalOrder";

        /// <summary>
        /// Executable String.
        /// </summary>
        public const string Executable = "Executable";

        /// <summary>
        /// Identifier allowed length.
        /// </summary>
        public const int IdentifierAllowedLength = 32;

        /// <summary>
        /// The object variable's comment.
        /// </summary>
        public const string Comment = "Comment";

        /// <summary>
        /// The Name property.
        /// </summary>
        public const string VariableName = "Name";

        /// <summary>
        /// The Address property.
        /// </summary>
        public const string VariableAddress = "Address";

        /// <summary>
        /// The value of the init-value.
        /// </summary>
        public const string InitValue = "InitValue";

        /// <summary>
        /// The Initial Value for post analyse
        /// </summary>
        public const string InitialValue = "$InitValue";

        /// <summary>
        /// The object variable's comment.
        /// </summary>
        public const string Help = "Help";

        /// <summary>
        /// The dot separator.
        /// </summary>
        public const char DotSeparator = '.';

        /// <summary>
        /// The logical participant project string.
        /// </summary>
        public const string LogicalParticipantProject = "Logical Participant Project";

        /// <summary>
        /// The services string.
        /// </summary>
        public const string Services = "Services";

        /// <summary>
        /// The legacy port string.
        /// </summary>
        public const string LegacyPort = "LegacyPort";

        /// <summary>
        /// The constituent file string.
        /// </summary>
        public const string ConstituentFile = "Constituent File";

        /// <summary>
        /// The catalog file.
        /// </summary>
        public const string CatalogFile = "catalog.xml";

        /// <summary>
        /// The domain file.
        /// </summary>
        public const string DomainFile = "Domain.xml";

        /// <summary>
        /// The any string
        /// </summary>
        public const string Any = "Any";

        /// <summary>
        /// The bool
        /// </summary>
        public const string Bool = "BOOL";

        /// <summary>
        /// The byte
        /// </summary>
        public const string Byte = "BYTE";

        /// <summary>
        /// The date
        /// </summary>
        public const string Date = "DATE";

        /// <summary>
        /// The dint
        /// </summary>
        public const string Dint = "DINT";

        /// <summary>
        /// The dt
        /// </summary>
        public const string Dt = "DT";

        /// <summary>
        /// The dword
        /// </summary>
        public const string Dword = "DWORD";

        /// <summary>
        /// The ebool
        /// </summary>
        public const string Ebool = "EBOOL";

        /// <summary>
        /// The integer
        /// </summary>
        public const string Int = "INT";

        /// <summary>
        /// The real
        /// </summary>
        public const string Real = "REAL";

        /// <summary>
        /// The string
        /// </summary>
        public const string String = "STRING";

        /// <summary>
        /// The time
        /// </summary>
        public const string Time = "TIME";

        /// <summary>
        /// The tod
        /// </summary>
        public const string Tod = "TOD";

        /// <summary>
        /// The udint
        /// </summary>
        public const string Udint = "UDINT";

        /// <summary>
        /// The uint
        /// </summary>
        public const string Uint = "UINT";

        /// <summary>
        /// The word
        /// </summary>
        public const string Word = "WORD";

        /// <summary>
        /// The "Empty" keyword.
        /// </summary>
        public const string Empty = "Empty";

        /// <summary>
        /// Skip Mapping Message
        /// </summary>
        public const string SkipMappings = "Hence communication and hardware mappings are skipped.";

        /// <summary>
        /// The any_bool
        /// </summary>
        public const string AnyBool = "ANY_BOOL";

        /// <summary>
        /// Project elements constant - Generation State
        /// </summary>
        public const string GenerationState = "GenerationState";

        /// <summary>
        /// Project elements constant - Assignment State
        /// </summary>
        public const string AssignmentState = "AssignmentState";

        /// <summary>
        /// Project elements constant - Generated
        /// </summary>
        public const string Generated = "Generated";

        /// <summary>
        /// Project elements constant - NonGenerated
        /// </summary>
        public const string NonGenerated = "Non Generated";

        /// <summary>
        /// Project elements constant - Inconsistent
        /// </summary>
        public const string Inconsistent = "Inconsistent";

        /// <summary>
        /// Project elements constant - Unlinked
        /// </summary>
        public const string Unlinked = "Unlinked";

        /// <summary>
        /// Project elements constant - Moved
        /// </summary>
        public const string Moved = "Moved";

        /// <summary>
        /// Project elements constant - Assigned
        /// </summary>
        public const string Assigned = "Assigned";

        /// <summary>
        /// Project elements constant - UnAssigned
        /// </summary>
        public const string UnAssigned = "UnAssigned";

        /// <summary>
        /// Project elements constant - Deleted
        /// </summary>
        public const string Deleted = "Deleted";

        /// <summary>
        /// Project elements constant - OutOfDate
        /// </summary>
        public const string OutOfDate = "Out Of Date";

        /// <summary>
        /// Project elements constant - CandidateState
        /// </summary>
        public const string CandidateState = "CandidateState";

        /// <summary>
        /// Project elements constant - NotAssigned
        /// </summary>
        public const string NotAssigned = "NotAssigned";

        /// <summary>
        /// Project elements constant - Candidate
        /// </summary>
        public const string Candidate = "Candidate";

        /// <summary>
        /// Project elements constant - Done
        /// </summary>
        public const string Done = "Done";

        /// <summary>
        /// Constant for instance Links Node
        /// </summary>
        public const string InstanceLinksNodePosition = "NodeInstancesPositions";

        /// <summary>
        /// Exception message for Instance Key not existing in cache
        /// </summary>
        public const string InstanceKeyNotFound = "Instance does not exist with the key {0}.Exception is {1}";

        #endregion
    }
}
