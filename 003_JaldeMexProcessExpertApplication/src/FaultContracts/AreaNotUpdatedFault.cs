/*
 * A ServerInternalFault subtype that adds one ObjUid, Entity, to whatever its base class carries.
 */
namespace JaldeMex.ProcessExpert.Application.FaultContracts
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.FaultContracts", Name="AreaNotUpdatedFault")]
    public class AreaNotUpdatedFault : ServerInternalFault
    {
        #region Attributes
        /// <summary>
        /// Null unless set, so handlers must check it before reading it.
        /// </summary>
        private ObjUid _entity;
        #endregion
    
        #region Properties
            [DataMember(Name="Entity")]
        public ObjUid Entity
        {
            get { return this._entity; }
            set { this._entity = value; }
        }
        #endregion
    }
}
