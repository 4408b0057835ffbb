/*
 * Pairs a long key with a Position as a plain data contract, not a command. It is the element type
 * of the instance lists in the position commands and args in this namespace.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.ServiceUtilities;
    using JaldeMex.ProcessExpert.Templatization;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="LinkedInstanceData")]
    public class LinkedInstanceData
    {
        #region Attributes
        /// <summary>
        /// Reads as 0 when unset.
        /// </summary>
        private long _key;
        /// <summary>
        /// Null unless assigned, so consumers must check it before reading position values.
        /// </summary>
        private Position _position;
        #endregion
    
        #region Properties
            [DataMember(Name="Key")]
        public long Key
        {
            get { return this._key; }
            set { this._key = value; }
        }
            [DataMember(Name="Position")]
        public Position Position
        {
            get { return this._position; }
            set { this._position = value; }
        }
        #endregion
    }
}
