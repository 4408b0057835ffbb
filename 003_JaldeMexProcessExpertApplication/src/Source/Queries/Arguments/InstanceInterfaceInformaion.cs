#pragma warning disable 1591
namespace JaldeMex.ProcessExpert.Application.Source.Queries.Arguments {
    using JaldeMex.ProcessExpert.Instantiation;
    using System.Runtime.Serialization;
    
    
    /// <summary>
    /// This attribute only affects code analysis. It changes nothing at runtime or in
    /// serialization.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification="This class may be used by someone external to the class library for constructing argumen" +
        "ts for query calls.")]
    [DataContract(Name="InstanceInterfaceInformaion", Namespace="JaldeMex.ProcessExpert.Application.Source.Queries.Arguments")]
    public class InstanceInterfaceInformaion {
        #region Attributes
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private Instance _instance;
        #endregion
    
        #region Properties
            [DataMember(Name="Instance")]
            public Instance Instance {
                get {
                    return _instance;
                }
                set {
                    _instance = value;
                }
            }
        #endregion
        #region Attributes
        /// <summary>
        /// Kept apart from the instance field, and nothing here checks that this interface belongs
        /// to that instance.
        /// </summary>
        private InstanceInterface _instanceinterface;
        #endregion
    
        #region Properties
            [DataMember(Name="InstanceInterface")]
            public InstanceInterface InstanceInterface {
                get {
                    return _instanceinterface;
                }
                set {
                    _instanceinterface = value;
                }
            }
        #endregion
    }
}
