using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class TokenTransient is a contract class that reflects a model. This model's job is to provide all information for the Preference presenter for the UI.
    ///</summary>
    [DataContract(Name="TokenTransient", Namespace="JaldeMex.ProcessExpert.Project")]
    public class TokenTransient 
    {
        #region Public Fields
        #endregion
        #region Properties

        /// Type of the token of the Preference
        [DataMember(Name="TokenType")] 
        public TokenType TokenType
        {
            get => _tokentype; 
            set => _tokentype = value; 
        } 
        /// <summary>
        /// StartIndex is a string here but an int on Token, so converting between them needs
        /// parsing or formatting.
        /// </summary>
        [DataMember(Name="StartIndex")] 
        public string StartIndex
        {
            get => _startindex; 
            set => _startindex = value; 
        } 
        [DataMember(Name="EndIndex")] 
        public string EndIndex
        {
            get => _endindex; 
            set => _endindex = value; 
        } 
        [DataMember(Name="TokenIndex")] 
        public int TokenIndex
        {
            // An int on both this type and Token, so it copies across directly.
            get => _tokenindex; 
            set => _tokenindex = value; 
        } 

        /// Value of token for tokens of type Text
        [DataMember(Name="TokenValue")] 
        public string TokenValue
        {
            get => _tokenvalue; 
            set => _tokenvalue = value; 
        } 

        /// Transformation type
        [DataMember(Name="FirstCondition")] 
        public FirstCondition FirstCondition
        {
            get => _firstcondition; 
            set => _firstcondition = value; 
        } 

        /// Produces a specific expected result
        [DataMember(Name="SecondCondition")] 
        public SecondCondition SecondCondition
        {
            get => _secondcondition; 
            set => _secondcondition = value; 
        } 
        #endregion
		
        #region Public Methods
        #endregion
		
        #region Private Fields
        private TokenType _tokentype; 
        private string _startindex; 
        private string _endindex; 
        private int _tokenindex; 
        private string _tokenvalue; 
        private FirstCondition _firstcondition; 
        private SecondCondition _secondcondition; 
        #endregion
        #region Other code
        #endregion
    }
}
