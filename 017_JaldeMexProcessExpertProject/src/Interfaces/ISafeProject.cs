namespace JaldeMex.ProcessExpert.Project.Interfaces
{
    using FoundationEssentials.DataContracts;
    using ProcessExpert.Data;
    using ProcessExpert.Data.Attribute;
    using ProcessExpert.Data.Externalization;
    using ProcessExpert.ToolSlotManager;
    using FoundationUtils.Extensibility;
    using System.Runtime.Serialization;

    /// <summary>
    /// Interface containing Safety functionalities for the Project
    /// </summary>
    [Persistible]
    [DataInterface]
    public interface ISafeProject : IEntity, IExternalizable
    {
        /// <summary>
        /// If ProjectSignature remains constant, keep the latest Hash Value,
        /// Else store ProjectSignature for new version
        /// </summary>
        [DataMember]
        string SafeSignature { get; set; }

        /// <summary>
        /// Gets or sets IS Safety Protected
        /// </summary>
        [DataMember]
        bool IsSafetyProtected { get; set; }

        /// <summary>
        /// Generate Safety signature and update for the safe projet.
        /// </summary>
        /// <param name="signature">ProjectSignature</param>
        void UpdateSafeSignature(string signature);

        /// <summary>
        /// Updates the safety signature.
        /// </summary>
        /// <param name="signatureInformation">Signature information.</param>
        void UpdateProjectSignature(object signatureInformation);

        /// <summary>
        /// Saves the refinement from Controller.
        /// </summary>
        /// <param name="toolslot">ToolSlot.</param>
        /// <param name="saveProjectResult">The result.</param>
        /// <returns>Result of Project</returns>
        Result SaveRefinementFromController(ToolSlot toolslot,object saveProjectResult);

        /// <summary>
        /// Delete project based on IsSafetyProtected
        /// </summary>
        void Delete();
    }
}
