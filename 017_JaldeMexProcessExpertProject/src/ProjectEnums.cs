namespace JaldeMex.ProcessExpert.Project
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using ProcessExpert;
    #region Public Enums
    /// <summary>
    /// Represents project type.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ProjectType
    {
        /// <summary>
        /// Specifies Control Project type.
        /// </summary>
        [EnumMember]
        ControlProject = 0,
        /// <summary>
        /// Specifies Supervision Project Type
        /// </summary>
        [EnumMember]
        SupervisionProject = 1,

        // The supervision system's include projects made while templatizing.
        [EnumMember]
        Templatization = 2,
        Control = ControlProject
    }

    /// <summary>
    /// Container Level
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ContainerLevel
    {
        /// <summary>
        /// Specifies project container.
        /// </summary>
        [EnumMember]
        Project = 0,
        /// <summary>
        /// Specifies container.
        /// </summary>
        [EnumMember]
        Container = 1
    }
    
    /// <summary>
    /// Validity of the project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum Validity
    {
        /// <summary> Represent the 'valid' state. </summary>
        [EnumMember]
        Valid = 0,

        /// <summary> Represent the 'invalid' state. </summary>
        [EnumMember]
        Invalid = 1,

        /// <summary> Represent the 'partial valid' state. </summary>
        [EnumMember]
        PartialValid = 2,

        // The states the supervision project reckons for its items.
        [EnumMember]
        Warning = 3,
        [EnumMember]
        ChildWarning = 4,
        [EnumMember]
        InvalidContainsInvalidChild = 5,
        [EnumMember]
        ContainerAreIncompatible = 6,
        [EnumMember]
        NotValidated = 7,
        NotProcessed = NotValidated,
        None = Valid,
        PartiallyValid = PartialValid,
        Error = Invalid,
        Unknown = NotValidated,

        // A container whose facets changed since its last validation.
        [EnumMember]
        OutOfDate = 8
    }

    /// <summary>
    /// Represents the states of validity of a container.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ContainerState
    {
        /// <summary>
        /// Container is created newly.
        /// </summary>
        [EnumMember]
        New = 0,

        /// <summary>
        /// Container already exists.
        /// </summary>
        [EnumMember]
        Existing = 1,

        /// <summary>
        /// Container is present in the supervision project (event containers).
        /// </summary>
        [EnumMember]
        Present = 2,

        /// <summary>
        /// Container is deleted.
        /// </summary>
        [EnumMember]
        Deleted = 3,

        /// <summary>
        /// Container is a duplicate.
        /// </summary>
        [EnumMember]
        Duplicate = 4
    }

    /// <summary>
    /// Represents the assignment state of an instance.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum AssignmentState
    {
        /// <summary>
        /// Instance is assigned to a container.
        /// </summary>
        [EnumMember]
        Assigned = 0,

        /// <summary>
        /// Project Instance is out of date with facet bundle definition.
        /// </summary>
        [EnumMember]
        OutOfDate = 2,

        /// <summary>
        /// Instance is yet to be assigned to any container.
        /// </summary>
        [EnumMember]
        Unassigned = 4,

        /// <summary>
        /// Project Instance has been deleted by the designer, however it still exists as part of the project 
        /// and has been externalized into the constituent file.
        /// </summary>
        [EnumMember]
        Deleted = 8,

        // The supervision project's states of its generated items.
        [EnumMember]
        AssignmentCreated = 16,
        [EnumMember]
        Modified = 32,
        [EnumMember]
        Moved = 64,
        [EnumMember]
        Pending = 128,
        [EnumMember]
        DeletedInObjectModel = 256,
        [EnumMember]
        DeletedPendingChange = 512,
        [EnumMember]
        DeletionUnassigned = 1024,
        [EnumMember]
        HardDeleted = 2048,
        [EnumMember]
        RootDelete = 4096,
        [EnumMember]
        Immutable = 8192,
        [EnumMember]
        IncompleteNotAssigned = 16384,
        [EnumMember]
        UnusableWithError = 32768,
        [EnumMember]
        UsableWithWarning = 65536,
        Created = AssignmentCreated,
        New = AssignmentCreated,
        NotAssigned = Unassigned,
        AssignedOutOfDate = OutOfDate,
        Removed = Deleted,
        PendingRemoval = DeletedPendingChange,
        Error = UnusableWithError,

        // A facet that another element of the project already uses.
        [EnumMember]
        UsedByOtherElement = 131072
    }

    /// <summary>
    /// Represents the generation state of an instance.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum GenerationState
    {
        /// <summary>
        /// NonGenerated - Instance is not yet generated into any VJC
        /// </summary>
        [EnumMember]
        NonGenerated = 0,

        /// <summary>
        /// Generated - Either Instance was generated or linked into VJC 
        /// </summary>
        [EnumMember]
        Generated = 2,

        /// <summary>
        /// Moved – Instance is moved from it's current location to another
        /// This gets generated as OutOfDate
        /// </summary>
        [EnumMember]
        Moved = 4,

        /// <summary>
        /// Inconsistent - Instance has been changed in the VJC
        /// </summary>
        [EnumMember]
        Inconsistent = 8,

        /// <summary>
        /// Unlinked - Instance is not generated but linked from LPP
        /// </summary>
        [EnumMember]
        Unlinked = 16,

        // The supervision project's states of its generated items.
        [EnumMember]
        OutOfDate = 32,
        [EnumMember]
        Modified = 64,
        [EnumMember]
        Added = 128,
        [EnumMember]
        Deleted = 256,
        [EnumMember]
        FirstGeneration = 512,
        [EnumMember]
        GeneratedWithClusterMove = 1024,
        [EnumMember]
        NeedSecondPhase = 2048,
        [EnumMember]
        NotConform = 4096,
        [EnumMember]
        Off = 8192,
        NotGenerated = NonGenerated,
        NeverGenerated = NonGenerated,
        NoneGenerated = NonGenerated,
        Error = NotConform,

        // A facet whose generation is under way.
        [EnumMember]
        InGeneration = 16384,
        NotAssigned = NonGenerated,
        Unchanged = Generated
    }

    /// <summary>
    /// Represents the expression state in a <see cref="PostProcessingToken"/>.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ExpressionState
    {
        /// <summary> Expression has not yet changed. </summary>
        [EnumMember]
        None = 0,
        /// <summary> Expression has been modified. </summary>
        [EnumMember]
        Modify = 1,
        /// <summary> Expression has been changed. </summary>
        [EnumMember]
        Create = 2,
        /// <summary> Expression has been Deleted. </summary>
        [EnumMember]
        Delete = 3
    } 

    /// <summary>
    /// Represent status of the generation of a project facet.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum FirstCondition
    {
        /// <summary> Represents unknown state. This is not valid condition. </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary> Remove if previous token is empty. </summary>
        [EnumMember]
        RemoveIfPreviousTokenEmpty = 1,

        /// <summary> Remove if previous token is not empty. </summary>
        [EnumMember]
        RemoveIfPreviousTokenNotEmpty = 2,

        /// <summary> Remove if all previous tokens are empty. </summary>
        [EnumMember]
        RemoveIfPreviousAllTokenEmpty = 3,

        /// <summary> Remove if all previous tokens are not empty. </summary>
        [EnumMember]
        RemoveIfPreviousAllTokenNotEmpty = 4,
    }

    /// <summary>
    /// Represent status of the generation of a project facet.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum SecondCondition
    {
        /// <summary> Represents unknown state. This is not valid condition. </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary> Remove if next token is empty. </summary>
        [EnumMember]
        RemoveIfNextTokenEmpty = 1,

        /// <summary> Remove if next token is not empty. </summary>
        [EnumMember]
        RemoveIfNextTokenNotEmpty = 2,

        /// <summary> Remove if all next tokens are empty. </summary>
        [EnumMember]
        RemoveIfNextAllTokenEmpty = 3,

        /// <summary> Remove if all next tokens are not empty. </summary>
        [EnumMember]
        RemoveIfNextAllTokenNotEmpty = 4,
    }

    /// <summary>
    /// TokenType
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum TokenType
    {
        /// <summary>
        /// [Unknown]
        /// </summary>
        [EnumMember]
        Unknown = 0,

        /// <summary>
        /// [FreeText]
        /// </summary>
        [EnumMember]
        FreeText = 1,

        /// <summary>
        /// [AliasHierarchy]
        /// </summary>
        [EnumMember]
        AliasHierarchy = 2,

        /// <summary>
        /// [FolderHierarchy]
        /// </summary>
        [EnumMember]
        FolderHierarchy = 3,

        /// <summary>
        /// [Templateid]
        /// </summary>
        [EnumMember]
        Templateid = 4,

        /// <summary>
        /// [Instance]
        /// </summary>
        [EnumMember]
        Instanceid = 5,
               
    }

    /// <summary>
    /// Represents the direction of a variable is used in generation.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum VariableUsage
    {
        /// <summary>
        /// The variable is read in generation.
        /// </summary>
        [EnumMember]
        Read = 0,
        
        /// <summary>
        /// The variable is written in generation.
        /// </summary>
        [EnumMember]
        Write = 1,

        /// <summary>
        /// The variable direction is not defined.
        /// </summary>
        [EnumMember]
        None = 2
    }

    /// <summary>
    /// Project Progress States
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ProjectProgressState
    {
        /// <summary>
        /// Means project still has not asssigned anything
        /// </summary>
        [EnumMember]
        PendingAssignment = 0,

        /// <summary>
        /// Means all Project Instances are assigned and container has not generated any of it's sections
        /// </summary>
        [EnumMember]
        ContainerNotGenerated = 25,

        /// <summary>
        /// Means all project containers are generated.
        /// This happens when all the generation error information contains only "PEWARNINGS" and "InvalidFacetExpression"
        /// This didn't effect our system so we are generating.
        /// </summary>
        [EnumMember]
        AllContainersGeneratedWithNoExecutables = 50,

        /// <summary>
        /// Means Containers and its sections have been generated but evaluation for executables is in progress.
        /// This would need refining user needs to Build Exes else Save and Exit.
        /// </summary>
        [EnumMember]
        ExecutableNotBuilt = 75,

        /// <summary>
        /// Means Containers and its sections have been generated and evaluation for executables is complete
        /// </summary>
        [EnumMember]
        ExecutableBuilt = 100,

        // Other names the supervision project gives the states of its containers' generation.
        NotGenerated = ContainerNotGenerated,
        PartiallyGenerated = ContainerNotGenerated
    }

    /// <summary>
    ///  Project Container Progress States.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public enum ContainerProgressState
    {
        /// <summary>
        /// Both Container Generation and refinement not done 
        /// </summary>
        [EnumMember]
        NoAssignment = 0,

        /// <summary>
        /// This state is used only in the backend code.
        /// When at least one Instance is NonGenerated state but empty Containers has to be generated for all containers
        /// </summary>
        [EnumMember]
        AtleastOneNotGenerated = 25,

        /// <summary>
        /// This indicates the Container has generated but at least one Instance is OutOfDate or Deleted state
        /// </summary>
        [EnumMember]
        AtleastOneOutOfDate = 50,

        /// <summary>
        /// Container is generated with generation errors 
        /// </summary>
        [EnumMember]
        GeneratedWithError = 75,

        /// <summary>
        /// Container is generation is complete
        /// </summary>
        [EnumMember]
        AllGenerated = 100,

        // Other names the supervision project gives the same states.
        Completed = AllGenerated,
        Generated = AllGenerated,
        NotGenerated = AtleastOneNotGenerated,
        FacetNotGenerated = AtleastOneNotGenerated,
        PendingAction = AtleastOneOutOfDate,
        WarningError = GeneratedWithError
    }
    #endregion
}
