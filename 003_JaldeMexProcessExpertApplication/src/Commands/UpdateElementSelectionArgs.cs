/*
 * An UpdateArgs subtype that adds one string member, Path, on top of whatever its base class
 * carries.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.IO;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.MessagingInfra.Routing.Recipients;
    using JaldeMex.ProcessExpert.Core;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="UpdateElementSelectionArgs")]
    public class UpdateElementSelectionArgs : UpdateArgs
    {
        #region Attributes
        /// <summary>
        /// Null until set. No format or emptiness rule is enforced by this class.
        /// </summary>
        private string _path;
        #endregion
    
        #region Properties
            /// <summary>
            /// The serialized name is Path, the same member name that UpdateParameterArgs uses for
            /// its own path string.
            /// </summary>
            [DataMember(Name="Path")]
        public string Path
        {
            get { return this._path; }
            set { this._path = value; }
        }
        #endregion
    }
}
