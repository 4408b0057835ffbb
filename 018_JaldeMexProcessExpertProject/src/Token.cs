using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Project 
{
    ///<summary>
    /// Class Token is a contract class that reflects a model. This model's job is to tokenize the container's identifier.
    ///</summary>
    [DataContract(Name="Token", Namespace="JaldeMex.ProcessExpert.Project")]
    public class Token : JaldeMex.ProcessExpert.Data.Entity
    {
        #region Public Fields
        #endregion
        #region Properties
        /// <summary>
        /// TokenType, TokenValue and the index members share their data member names with
        /// TokenTransient, though StartIndex is an int here and a string there.
        /// </summary>
        [DataMember(Name="TokenType")] 
        public TokenType TokenType
        {
            get => _tokentype; 
            set 
            {
                // Enum and int comparisons here are by value, so reassigning an equal value is
                // silent.
                if (_tokentype != value)
                {
                    _tokentype = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TokenType"));
                }
            }
        } 
        [DataMember(Name="TokenValue")] 
        public string TokenValue
        {
            get => _tokenvalue; 
            set 
            {
                if (_tokenvalue != value)
                {
                    _tokenvalue = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TokenValue"));
                }
            }
        } 
        [DataMember(Name="TokenIndex")] 
        public int TokenIndex
        {
            get => _tokenindex; 
            set 
            {
                if (_tokenindex != value)
                {
                    _tokenindex = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("TokenIndex"));
                }
            }
        } 
        /// <summary>
        /// StartIndex is an int while EndIndex is a string; conversions between this type and
        /// TokenTransient must handle both forms.
        /// </summary>
        [DataMember(Name="StartIndex")] 
        public int StartIndex
        {
            get => _startindex; 
            set 
            {
                if (_startindex != value)
                {
                    _startindex = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("StartIndex"));
                }
            }
        } 
        /// <summary>
        /// Stored as a string, so its comparison in the setter is ordinal by value, not numeric.
        /// </summary>
        [DataMember(Name="EndIndex")] 
        public string EndIndex
        {
            get => _endindex; 
            set 
            {
                if (_endindex != value)
                {
                    _endindex = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("EndIndex"));
                }
            }
        } 
        [DataMember(Name="FirstCondition")] 
        public FirstCondition FirstCondition
        {
            get => _firstcondition; 
            set 
            {
                if (_firstcondition != value)
                {
                    _firstcondition = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("FirstCondition"));
                }
            }
        } 
        [DataMember(Name="SecondCondition")] 
        public SecondCondition SecondCondition
        {
            get => _secondcondition; 
            set 
            {
                if (_secondcondition != value)
                {
                    _secondcondition = value; 
                    this.OnPropertyChanged(new PropertyChangedEventArgs("SecondCondition"));
                }
            }
        } 
        #endregion
		
        #region Public Methods
        ///<summary>
        /// Method FlushEventsQueue is the public implementation of Token's flushing method FlushEventsQueue in charge of clearing Token's property events queue.
        ///</summary>
        public override void FlushEventsQueue() 
        {
            base.FlushEventsQueue();
        }
        
        ///<summary>
        /// Method Reload copies the values of the given Token entity into this one.
        ///</summary>
        ///<param name="newValue">Parameter newValue is the new value of the entity Token</param>
        public override void Reload(object newValue) 
        {
            // Base state is restored before the token fields, so listeners see the base change
            // first.
            base.Reload(newValue);
            // When newValue is not a Token, only the base part is reloaded.
            Token newToken = newValue as Token;
            if (newToken != null)
            {
                // Assignments use the setters, so only fields whose values differ raise
                // notifications.
                this.TokenType = newToken.TokenType;
                this.TokenValue = newToken.TokenValue;
                this.TokenIndex = newToken.TokenIndex;
                this.StartIndex = newToken.StartIndex;
                this.EndIndex = newToken.EndIndex;
                this.FirstCondition = newToken.FirstCondition;
                this.SecondCondition = newToken.SecondCondition;
            }
        }

        ///<summary>
        /// Method OnDelete is a method that can be used in the classes that extends from this one in order to implement some record behavior on delete
        ///</summary>
        public override void OnDelete() 
        {
            base.OnDelete();
        }
        
        ///<summary>
        /// Method UpdateOneToOneRelationship is the method used to update the binary relations with the Token entity
        ///</summary>
        ///<param name="relationship">Parameter relationship is a string used to define for related with which relation should be updated</param>
        ///<param name="relatedObjectId">Parameter relatedObjectId is the ID of the object this entity will have the relationship for</param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Token defines no relationships of its own; all names go to the base class.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
		
        #region Private Fields
        private TokenType _tokentype; 
        private string _tokenvalue; 
        private int _tokenindex; 
        private int _startindex; 
        private string _endindex; 
        private FirstCondition _firstcondition; 
        private SecondCondition _secondcondition; 
        #endregion
        #region Other code
        #endregion
    }
}
