/*
 * Holds one static list of transaction ids; the getter returns that same list, so callers add and
 * remove entries on it directly.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public static class SkipApplicationSizeLicenseRelatedOperations
    {
        static List<Guid> transactionsToBeSkipped = new List<Guid>();
        public static List<Guid> TransactionsToBeSkipped
        {
            get
            {
                return transactionsToBeSkipped;
            }
        }
    }
}
