/*
 * Carries a serializable outcome: a success flag plus reason and details text. The DataMember
 * names fix the wire names, so renaming a C# member leaves the serialized form unchanged.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name="CanOpenProjectExplorerResult",Namespace="JaldeMex.ProcessExpert.Project")]
    public class CanOpenProjectExplorerResult
    {
        /// <summary>
        /// False by default, so a result that was never filled in reads as failed.
        /// </summary>
        bool _issuccess;
        string _reason;
        string _details;

    
        [DataMember(Name="IsSuccess")]
        public bool IsSuccess
        {
            get { return _issuccess; }
            set { _issuccess = value; }
        }
    
        [DataMember(Name="Reason")]
        public string Reason
        {
            get { return _reason; }
            set { _reason = value; }
        }
    
        [DataMember(Name="Details")]
        public string Details
        {
            get { return _details; }
            set { _details = value; }
        }
    }
}
