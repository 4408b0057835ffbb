/*
 * Exposes a read-only progress state string and UpdateProgressState, which takes any object.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Core.ObjectContracts
{
    /// <summary>
    /// Provides the name "ProgressState" for the progressable activity object
    /// </summary>
    [DataInterface]
    public interface IProgressable
    {
        [DataMember]
        string ProgressState { get; }

        void UpdateProgressState(object item);
    }
}
