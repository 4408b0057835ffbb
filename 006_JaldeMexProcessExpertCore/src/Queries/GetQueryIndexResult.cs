/*
 * A Result subclass carrying two ints, ItemIndex and TotalCount. Both are 0 until set, so a reader
 * also sees 0 when nothing was filled in.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Core.Queries
{
    [DataContract(Name = "GetQueryIndexResult", Namespace = "JaldeMex.ProcessExpert.Core.Queries")]
    public class GetQueryIndexResult:Result
    {
        #region GetQueryIndexResult Data Members
        /// <summary>
        /// Gets or sets the ItemIndex
        /// </summary>
        private int _itemindex;
        /// <summary>
        /// No check ties ItemIndex to TotalCount, so an index of 5 with a total of 3 is stored as
        /// given.
        /// </summary>
        [DataMember(Name = "ItemIndex")]
        public int ItemIndex
        {
            get { return _itemindex; }
            set { _itemindex = value; }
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
