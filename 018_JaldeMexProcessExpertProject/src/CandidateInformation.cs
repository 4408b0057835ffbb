using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class CandidateInformation is a contract class that reflects a model. This model's job is to store candidate instances information.
    ///</summary>
    [DataContract(Name="CandidateInformation", Namespace="JaldeMex.ProcessExpert.Project")]
    public class CandidateInformation 
    {
        #region Public Fields
        #endregion
        #region Properties

        /// Defines a unique key associated to the candidate instance
        [DataMember(Name="InstanceKey")] 
        public long InstanceKey
        {
            // A plain contract with no change notification; assignments are never reported.
            get => _instancekey; 
            set => _instancekey = value; 
        } 

        /// Defines if the instance is a strict candidate or a template
        [DataMember(Name="IsCandidate")] 
        public bool IsCandidate
        {
            // Default false when the member is absent from serialized data.
            get => _iscandidate; 
            set => _iscandidate = value; 
        } 
        #endregion
		
        #region Public Methods
        #endregion
		
        #region Private Fields
        private long _instancekey; 
        private bool _iscandidate; 
        #endregion
        #region Other code
        #endregion
    }
}
