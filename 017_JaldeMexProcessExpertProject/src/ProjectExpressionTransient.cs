/*
 * Serializable data contracts holding an expression's identifier, description, saved text,
 * selection and enabled flags, state, entity key and token list, plus a token type carrying its
 * kind, position, value and two conditions; neither type has behavior beyond its properties.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class ProjectExpressionTransient
    {
        [DataMember]
        public string ExpressionIdentifier { get; set; }

		[DataMember]
        public string ExpressionDescription { get; set; }

        [DataMember]
        public string SavedExpression { get; set; }

        [DataMember]
        public bool IsSelectedExpression { get; set; }

        [DataMember]
        public bool IsExpressionEnabled { get; set; }

        /// <summary>
        /// Defaults to null, not an empty list, when unset, so readers must check before iterating.
        /// </summary>
        [DataMember]
        public IList<TokenTransient> TokensList { get; set; }
        
        [DataMember]
        public ExpressionState State { get; set; }

        [DataMember]
        public long EntityKey { get; set; }
    }


    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public class TokenTransient
    { 

       [DataMember]
       public TokenType TokenType { get; set; }
       /// <summary>
       /// Start and end indexes are held as strings, unlike the integer TokenIndex.
       /// </summary>
       [DataMember]
       public string StartIndex { get; set; }
       [DataMember]
       public string EndIndex { get; set; }
       [DataMember]
       public int TokenIndex { get; set; }
       [DataMember]
       public string TokenValue { get; set; }
       [DataMember]
       public FirstCondition FirstCondition { get; set; }
       [DataMember]
       public SecondCondition SecondCondition { get; set; }
    }
}
