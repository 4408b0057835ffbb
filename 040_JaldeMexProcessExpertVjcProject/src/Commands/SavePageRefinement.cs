/*
 * Extends SaveContainerRefinement with one serialized flag, IsSaveAll; the base type supplies
 * every other member.
 */
using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Project.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    [DataContract(Name = "SavePageRefinement", Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class SavePageRefinement : SaveContainerRefinement
    {
        /// <summary>
        /// Defaults to false, so a message without this member reads as not save-all.
        /// </summary>
        private Boolean _issaveall;

        [DataMember(Name = "IsSaveAll")]
        public Boolean IsSaveAll
        {
            get { return _issaveall; }
            set { _issaveall = value; }
        }
    }
}
