/*
 * Describes a paged request as a generic query. StartIndex and ItemCount select a window, and
 * QueryParameters carries filters and sorting. GetIndexOfItem and ItemKey ask about one keyed
 * item. All members are plain serialized fields, and nothing here checks ranges or ties them
 * together.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "QueryPage_T", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class QueryPage<T> : 
        QueryInfo
        where T : class
    {
        #region FEATUREIDEA: 1150666 - Virtualization
        /// <summary>
        /// Both ints default to 0 and are not range-checked, so a negative start or count, or a
        /// count that overruns the list, passes through unchanged to whatever serves the request.
        /// </summary>
        private int _startindex;
        private int _itemcount;
        #endregion

        #region FEATUREIDEA: 1187657 - Multiple Query Parameters
        /// <summary>
        /// Null until set, so a page request may arrive with no filters or sorting at all.
        /// </summary>
        private QueryParameters _queryparameters;
        #endregion
       
        #region FEATUREIDEA: 1150666 - Virtualization
        [DataMember(Name = "StartIndex")]
        public int StartIndex
        {
            get { return _startindex; }
            set { _startindex = value; }
        }
        [DataMember(Name = "ItemCount")]
        public int ItemCount
        {
            get { return _itemcount; }
            set { _itemcount = value; }
        }
        #endregion

        #region FEATUREIDEA: 1187657 - Multiple Query Parameters
        [DataMember(Name = "QueryParameters")]
        public QueryParameters QueryParameters
        {
            get { return _queryparameters; }
            set { _queryparameters = value; }
        }
        #endregion

        #region FEATUREIDEA: 1150666 - Virtualization
        /// <summary>
        /// False by default. ItemKey is serialized whether or not this flag is set.
        /// </summary>
        private bool _getindexofitem;

        [DataMember(Name = "GetIndexOfItem")]
        public bool GetIndexOfItem
        {
            get { return _getindexofitem; }
            set { _getindexofitem = value; }
        }

        /// <summary>
        /// A long key, 0 until set, so 0 cannot be told apart from a key that was never assigned.
        /// </summary>
        private long _itemkey;

        [DataMember(Name = "ItemKey")]
        public long ItemKey
        {
            get { return _itemkey; }
            set { _itemkey = value; }
        }
        #endregion
        public override Result  Execute()
        {
 	        throw new NotImplementedException("Not implemented");
        }
    }
}
