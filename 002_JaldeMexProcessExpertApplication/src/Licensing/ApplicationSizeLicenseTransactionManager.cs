/*
 * Tracks application-size capacity for each service invocation, so that it can be settled when the
 * invocation's transaction ends. Reserve takes points from the license manager at once and records
 * them. Release only records a pending return, and Commit records how much of either was actually
 * used, each keyed by the current invocation id. When the completion notification arrives, unused
 * reservations are checked back in (all of them on abort), committed releases are checked in, and
 * the invocation's records are dropped. Every read and change of the shared list happens under a
 * lock on that list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Licensing;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using NLog;
using JaldeMex.ProcessExpert.FoundationServices;
using System;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    /// <summary>
    /// Each invocation has at most one record with Consume true (reservations) and one with Consume
    /// false (releases), because Reserve and Release add to an existing match before creating a new
    /// record.
    /// </summary>
    public class ApplicationSizeLicenseTransaction
    {
        public Guid TransactionId { get; set; }

        public bool Consume { get; set; }

        /// <summary>
        /// Sum of the counts passed to Commit for this record's kind; it is compared with
        /// ReservationCount on completion.
        /// </summary>
        public int CommitCount { get; set; }

        /// <summary>
        /// Sum of the counts passed to Reserve or Release for this record's kind within the
        /// invocation.
        /// </summary>
        public int ReservationCount { get; set; }
    }

    public static class ApplicationSizeLicenseTransactionManager
    {
        /// <summary>
        /// Shared by all threads and invocations and also used as the lock object, so every access
        /// in this class goes through lock (TransactList).
        /// </summary>
        internal static readonly List<ApplicationSizeLicenseTransaction> TransactList = new List<ApplicationSizeLicenseTransaction>();

        /// <summary>
        /// Checks if program capacity is sufficient to add specified number of models. If so, it decrements
        /// program capacity points and increments app size independent of transaction to mitigate lost capacity
        /// due to failures.
        /// </summary>
        /// <param name="count">number of models being added; typically 1</param>
        /// <returns>true if sufficient program capacity exists</returns>
        public static bool Reserve(int count)
        {
            bool result;
            lock (TransactList)
            {
                // Points are checked out before any record exists, so a failed checkout leaves
                // neither a record nor any change to the license count.
                if (CheckoutPoints(count))
                {
                    var transaction = (from x in TransactList
                                       where x.Consume && x.TransactionId == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId
                                       select x).FirstOrDefault();
                    if (transaction != null)
                    {
                        transaction.ReservationCount += count;
                    }
                    else
                    {
                        TransactList.Add(new ApplicationSizeLicenseTransaction
                        {
                            TransactionId = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId,
                            Consume = true,
                            CommitCount = 0,
                            ReservationCount = count
                        });
                    }

                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Records count instances to be returned on commit without checking anything in now; a
        /// second call in the same invocation adds to the same record, e.g. Release(2) then
        /// Release(3) gives ReservationCount 5.
        /// </summary>
        public static void Release(int count)
        {
            lock (TransactList)
            {
                ApplicationSizeLicenseTransaction transaction = (from x in TransactList
                                                                 where x.Consume == false && x.TransactionId == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId
                                                                 select x).FirstOrDefault();
                if (transaction != null)
                {
                    transaction.ReservationCount += count;
                }
                else
                {
                    TransactList.Add(new ApplicationSizeLicenseTransaction
                    {
                        TransactionId = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId,
                        Consume = false,
                        CommitCount = 0,
                        ReservationCount = count
                    });
                }
            }
        }

        /// <summary>
        /// A positive count is matched to the invocation's reservation record, and a zero or
        /// negative count to its release record by absolute value, so Commit(-4) adds 4 to the
        /// release record's CommitCount. With no matching record the call has no effect, so Reserve
        /// or Release must come first.
        /// </summary>
        public static void Commit(int count)
        {
            lock (TransactList)
            {
                if (count > 0)
                {
                    ApplicationSizeLicenseTransaction transaction =
                                             (from x in TransactList
                                              where x.TransactionId == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId
                                                && x.Consume
                                              select x).FirstOrDefault();
                    if (transaction != null)
                    {
                        transaction.CommitCount += count;
                    }
                }
                else
                {
                    ApplicationSizeLicenseTransaction transaction =
                        (from x in TransactList
                         where x.TransactionId == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId
                                && !x.Consume
                         select x).FirstOrDefault();
                    if (transaction != null)
                    {
                        transaction.CommitCount += Math.Abs(count);
                    }
                }
            }
        }

        /// <summary>
        /// Called when transaction completes; if transaction failed, release program capacity consumed; if
        /// transaction succeeded and capacity consumed was less than expected, release unused capacity.
        /// </summary>
        /// <param name="source">publisher of event</param>
        /// <param name="notification">transaction completion event</param>
        [SubscribeAttribute(Source = typeof(object), Message = typeof(ServiceExecutionCompletionNotification))]
        [SuppressMessage(
            "Microsoft.Usage",
            "CA1801:ReviewUnusedParameters",
            MessageId = "source",
            Justification = "source not required but added becaue of structure of event subscriber")]
        public static void CheckForLicenseConsistencyOnTransactionCompletion(
            object source,
            ServiceExecutionCompletionNotification notification)
        {
            lock (TransactList)
            {
                // ToList copies the matches, so removing each one from TransactList inside the
                // loop does not alter the sequence being enumerated.
                var transactionList = (from x in TransactList
                                       where x.TransactionId == SvcExecutionContext.Current.Info.InvocationInfo.InvocationId
                                       select x).ToList();
                if (transactionList.Any())
                {
                    foreach (var transaction in transactionList)
                    {
                        // Any status other than Commit is handled as an abort.
                        if (notification.TransactionStatus == TransactionStatus.Commit)
                        {
                            TransactionStatusCheckForCommit(transaction);
                        }
                        else
                        {
                            TransactionStatusCheckForAbort(transaction);
                        }

                        // Removing each record after settling it means a later notification for
                        // the same invocation finds nothing and checks nothing in twice.
                        TransactList.Remove(transaction);
                    }
                }
            }
        }

        /// <summary>
        /// On abort the whole reservation taken in Reserve goes back; a release record checks
        /// nothing in, so its pending return is discarded.
        /// </summary>
        private static void TransactionStatusCheckForAbort(ApplicationSizeLicenseTransaction transaction)
        {
            if (transaction.Consume)
            {
                CheckInPoints(transaction.ReservationCount);
            }
        }

        /// <summary>
        /// Reservation example: Reserve(3) then Commit(2) checks in 1, and commits that meet or
        /// exceed the reservation return nothing. Release example: Release(5) with Commit(-5) gives
        /// diff 0 and checks in 5; with Commit(-2) it gives diff 3 and checks in 3; a negative diff
        /// checks in nothing.
        /// </summary>
        private static void TransactionStatusCheckForCommit(ApplicationSizeLicenseTransaction transaction)
        {
            if (transaction.Consume)
            {
                if (transaction.CommitCount != transaction.ReservationCount)
                {
                    var excessCount = transaction.ReservationCount - transaction.CommitCount;
                    if (excessCount > 0)
                    {
                        CheckInPoints(excessCount);
                    }
                }
            }
            else
            {
                var diff = transaction.ReservationCount - transaction.CommitCount;
                if (diff == 0)
                {
                    CheckInPoints(transaction.ReservationCount);
                }
                else if (diff > 0)
                {
                    CheckInPoints(diff);
                }
            }
        }

        /// <summary>
        /// InstanceCountCheckout is the case that
        /// LicenseManagerBaseApplicationExtension.CheckoutFeature grants only when the current
        /// count plus count stays within the maximum, and only that grant sets IsSuccess.
        /// </summary>
        private static bool CheckoutPoints(int count)
        {
            // Index 0 holds the feature name and index 1 its version, as read here and in the
            // other licensing handlers.
            var featureNameAndVersion = Domain.GetAppSizeLicenseFeatureNameAndVersion();
            var description = new CheckoutApplicationFeatureDescription
            {
                ExecutionType = CheckoutType.InstanceCountCheckout, 
                FeatureName = featureNameAndVersion[0], 
                FeatureVersion = featureNameAndVersion[1], 
                HostId = Guid.Empty, 
                InstanceCount = count
            };

            var result = SvcExecutionContext.Current.ServiceHub.LicenseManager.CheckoutFeature(description);
            return result.IsSuccess;
        }

        /// <summary>
        /// Setting InstanceCountCheckout makes the extension's CheckInFeature subtract count
        /// locally instead of checking in at the license server.
        /// </summary>
        private static void CheckInPoints(int count)
        {
            var featureNameAndVersion = Domain.GetAppSizeLicenseFeatureNameAndVersion();
            var description = new CheckInApplicationFeatureDescription
            {
                FeatureName = featureNameAndVersion[0], 
                FeatureVersion = featureNameAndVersion[1], 
                HostId = Guid.Empty, 
                InstanceCount = count, 
                InstanceCountCheckout = true
            };
            SvcExecutionContext.Current.ServiceHub.LicenseManager.CheckInFeature(description);
        }
    }
}
