using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// The resources used by Solver.
    /// </summary>
#pragma warning disable CA1724

    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification="To reduce the conflicts between namespace and type Resources.")]
    public static class Resources
#pragma warning restore CA1724
    {
        /// <summary>
        /// The cardinality error.
        /// </summary>
        public const string CardinalityError = "Cardinality rule is violated.";

        /// <summary>
        /// The roles don't have same port interface type.
        /// </summary>
        public const string InterfaceDifferent = "interfaces are not compatible.";

        /// <summary>
        /// One or both roles are disabled.
        /// </summary>
        public const string OneOrBothInterfaceDisabled = "One or both interfaces are disabled.";

        /// <summary>
        /// The interface version mismatch error.
        /// </summary>
        public const string VersionNotMatching = "Interface versions do not match.";

        /// <summary>
        /// The parameter value is invalid due to Length
        /// </summary>
        public const string LengthIsInvalid = "{0} Length has exceeded limit, maximum allowed length is {1}.";

        /// <summary>
        /// The parameter value is invalid due to Load / Interface Name
        /// Contains invalid character
        /// </summary>
        public const string CharacterIsInvalid = "{0} contains invalid character";

        /// <summary>
        /// Contains only numbers
        /// should contain atleast one character
        /// </summary>
        public const string AtleastSingleCharacter = "{0} should contain atleast one character";

        /// <summary>
        /// The parameter value is invalid due to Lenght as well as Load / Interface Name
        /// Contains invalid character
        /// </summary>
        public const string LengthAndCharacterIsInvalid = "{0} Length has exceeded limit, maximum allowed length is {1} and contains invalid characters.";

        /// <summary>
        /// The transformation type is invalid
        /// </summary>
        public const string InvalidTransformationType = "Unsupported transformation type.";

        /// <summary>
        /// The solving created a loop
        /// </summary>
        public const string LoopFound = "Loop found during solving. Please verify the template logic.";

        /// <summary>
        /// The role is already connected to the selected role type. 
        /// </summary>
        public const string LinkExists = "Link already exists.";
    }
}
