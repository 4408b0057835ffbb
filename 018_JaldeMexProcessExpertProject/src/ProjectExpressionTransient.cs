using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class ProjectExpressionTransient is a contract class that reflects a model. This model's job is to provide all information for the naming preferences presenter for the UI.
    ///</summary>
    [DataContract(Name="ProjectExpressionTransient", Namespace="JaldeMex.ProcessExpert.Project")]
    public class ProjectExpressionTransient 
    {
        #region Public Fields
        #endregion
        #region Properties

        /// Name/Identifier reference of a container
        [DataMember(Name="ExpressionIdentifier")] 
        public string ExpressionIdentifier
        {
            // A plain transfer object: no setter notifies, and values carry over as assigned.
            get => _expressionidentifier; 
            set => _expressionidentifier = value; 
        } 

        /// Description of a container
        [DataMember(Name="ExpressionDescription")] 
        public string ExpressionDescription
        {
            get => _expressiondescription; 
            set => _expressiondescription = value; 
        } 

        /// Expression in form of custom naming expression
        [DataMember(Name="SavedExpression")] 
        public string SavedExpression
        {
            get => _savedexpression; 
            set => _savedexpression = value; 
        } 

        /// Describes whether the preference is selected or not in the ui
        [DataMember(Name="IsSelectedExpression")] 
        public bool IsSelectedExpression
        {
            get => _isselectedexpression; 
            set => _isselectedexpression = value; 
        } 

        /// Describes whether the preference is enable or not when advanced editing mode is set
        [DataMember(Name="IsExpressionEnabled")] 
        public bool IsExpressionEnabled
        {
            get => _isexpressionenabled; 
            set => _isexpressionenabled = value; 
        } 

        /// Collection of tokens
        [DataMember(Name="TokensList")] 
        public List<TokenTransient> TokensList
        {
            // May be null when never assigned or absent from serialized data; consumers must check
            // before iterating.
            get => _tokenslist; 
            set => _tokenslist = value; 
        } 

        /// State of preference for data layer
        [DataMember(Name="State")] 
        public ExpressionState State
        {
            // Together with EntityKey this ties the transfer object back to a stored preference.
            get => _state; 
            set => _state = value; 
        } 

        /// Key of Entity
        [DataMember(Name="EntityKey")] 
        public long EntityKey
        {
            // Defaults to 0 when not set.
            get => _entitykey; 
            set => _entitykey = value; 
        } 
        #endregion
		
        #region Public Methods
        #endregion
		
        #region Private Fields
        private string _expressionidentifier; 
        private string _expressiondescription; 
        private string _savedexpression; 
        private bool _isselectedexpression; 
        private bool _isexpressionenabled; 
        private List<TokenTransient> _tokenslist; 
        private ExpressionState _state; 
        private long _entitykey; 
        #endregion
        #region Other code
        #endregion
    }
}
