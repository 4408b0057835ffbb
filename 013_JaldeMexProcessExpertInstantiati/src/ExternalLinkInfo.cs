/*
 * Serializable holder for two lists, one of linked parameter infos and one of linked role infos;
 * the constructor starts both empty so callers can add items without null checks.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [System.Serializable]
    class ExternalLinkInfo
    {
        public ExternalLinkInfo()
        {
            ExternalLinkedParameterInfos = new List<ExternalLinkedParameterInfo>();
            ExternalLinkedRoleInfos = new List<ExternalLinkedRoleInfo>();
        }

        public List<ExternalLinkedParameterInfo> ExternalLinkedParameterInfos { get; set; }
        public List<ExternalLinkedRoleInfo> ExternalLinkedRoleInfos { get; set; }
    }
}
