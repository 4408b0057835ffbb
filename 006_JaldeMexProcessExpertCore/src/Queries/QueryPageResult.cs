/*
 * Generic Result carrying one page of items in Result and an int TotalCount. TotalCount is stored
 * separately from the list, so it can differ from the list's Count, for example 10 items on a page
 * out of 250 in total.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "QueryPageResult_T", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class QueryPageResult<T>:
        Result
        where T : class
    {

        #region Properties
        /// <summary>
        /// Null until set, and T is limited to reference types by the class constraint.
        /// </summary>
        private List<T> _result;
        /// <summary>
        /// PageList Members
        /// </summary>
        [DataMember(Name = "Result")]
        public List<T> Result
        {
            get { return _result; }
            set { _result = value; }
        }


        /// <summary>
        /// Gets or sets the TotalCount
        /// </summary>
        private int _totalcount;
        [DataMember(Name = "TotalCount")]
        public int TotalCount
        {
            get { return _totalcount; }
            set { _totalcount = value; }
        }
        #endregion
    }
}
