/*
 * An UpdateArgs subtype that carries a parameter name, a path string and two independent boolean
 * flags, each serialized under its own member name.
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
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="UpdateParameterArgs")]
    public class UpdateParameterArgs : UpdateArgs
    {
        #region Attributes
        /// <summary>
        /// Null until set, and no format or emptiness rule is enforced here.
        /// </summary>
        private string _parametername;
        /// <summary>
        /// Serialized under the same member name, Path, as in UpdateElementSelectionArgs.
        /// </summary>
        private string _path;
        /// <summary>
        /// Both flags default to false, and they are independent booleans, so either, both or
        /// neither can be set.
        /// </summary>
        private bool _instanceeditionfromexplorer;
        private bool _instancerenameonf2;
        #endregion
    
        #region Properties
            [DataMember(Name="ParameterName")]
        public string ParameterName
        {
            get { return this._parametername; }
            set { this._parametername = value; }
        }
            [DataMember(Name="Path")]
        public string Path
        {
            get { return this._path; }
            set { this._path = value; }
        }
            [DataMember(Name="InstanceEditionFromExplorer")]
        public bool InstanceEditionFromExplorer
        {
            get { return this._instanceeditionfromexplorer; }
            set { this._instanceeditionfromexplorer = value; }
        }
            [DataMember(Name="InstanceRenameOnF2")]
        public bool InstanceRenameOnF2
        {
            get { return this._instancerenameonf2; }
            set { this._instancerenameonf2 = value; }
        }
        #endregion
    }
}
