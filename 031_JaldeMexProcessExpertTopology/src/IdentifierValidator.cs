namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading;

    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// Serializes identifier checks per entity type, so two transactions cannot both accept the
    /// same new identifier.
    /// </summary>
    public static class IdentifierValidator
    {
        /// <summary>
        /// One event per entity type, shared across threads; access to the dictionary itself is
        /// guarded by locking on it.
        /// </summary>
        private static readonly IDictionary<Type, AutoResetEvent> ValidatorLockEvents = new Dictionary<Type, AutoResetEvent>();

        /// <summary>
        /// Execution context and entity type pairs whose event is currently held until transaction end;
        /// guarded by locking on the set itself.
        /// </summary>
        private static readonly HashSet<Tuple<object, Type>> HeldValidatorLocks = new HashSet<Tuple<object, Type>>();

        internal static AutoResetEvent GetValidatorLockEvent(Type entityType)
        {
            AutoResetEvent lockEvent;
            lock (ValidatorLockEvents)
            {
                if (!ValidatorLockEvents.ContainsKey(entityType))
                {
                    // The event starts signaled, so the first validator for a type passes at once,
                    // and an AutoResetEvent then lets only one waiter through at a time.
                    ValidatorLockEvents.Add(entityType, new AutoResetEvent(true));
                }

                lockEvent = ValidatorLockEvents[entityType];
            }

            return lockEvent;
        }

        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "source", Justification = "source not required but added because of structure of event subscriber")]
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        public static void OnServerStopping(object source, ServerStatusNotification serverStatusNotification)
        {
            // The events are disposed only once the server reports Stopped; any other status
            // leaves them in place.
            if (serverStatusNotification.Status == ServerStatus.Stopped)
            {
                // This loop does not lock the dictionary, unlike GetValidatorLockEvent.
                foreach (var lockEvent in ValidatorLockEvents.Values)
                {
                    lockEvent.Close();
                    lockEvent.Dispose();
                }

                ValidatorLockEvents.Clear();
            }
        }

        /// <summary>
        /// Returns unique identifier for the entity. If the specified identifier is unique then returns it
        /// otherwise computes new unique identifier with prefix and returns it. This method is used in folder move
        /// scenario where the name clash exists in the destination folder, because of inheritance instance 
        /// identifers under the root needs to be unique for convinence of referencability in solver. (Def 2372)
        /// </summary>
        /// <param name="parent"> Parent folder in which the
        /// folder is being moved. Null if it is being moved to the topmost level.</param>
        /// <param name="originalIdentifier">Original identifier.</param>
        /// <param name="instanceKey">Instance key.</param>
        /// <returns>The unique identifier.</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "Part of implementation")]
        public static string GetFolderUniqueIdentifierForMove(TopologyFolder parent, string originalIdentifier, long instanceKey)
        {
            // The first try is the original identifier, then "_1", "_2" and so on: "Pump",
            // "Pump_1", "Pump_2".
            int n = 0;
            string newIdentifier;
            do
            {
                newIdentifier = originalIdentifier + (n == 0 ? string.Empty : "_" + n);
                n++;
            }
            while (SvcExecutionContext.Current.DataProvider.Any<TopologyFolder>("%ID <> ? AND Identifier = ? AND ParentFolder = ?", new object[] { instanceKey, newIdentifier, parent }));

            return newIdentifier;
        }

        public static bool IsUnique(this string newIdentifier, Data.Entity entity, IEnumerable<BaseEntity> existing, out string errorMsg)
        {
            bool valueFound = true;

            Tuple<object, Type> held = entity != null ? Tuple.Create((object)SvcExecutionContext.Current, entity.GetType()) : null;
            bool alreadyHeld = false;
            if (held != null)
            {
                lock (HeldValidatorLocks)
                {
                    alreadyHeld = HeldValidatorLocks.Contains(held);
                }
            }

            if (entity != null && !alreadyHeld)
            {
                AutoResetEvent lockEvent = GetValidatorLockEvent(entity.GetType());
                // Waits up to 5 seconds for another validation of the same entity type to finish,
                // then aborts the operation.
                if (!lockEvent.WaitOne(5000))
                {
                    throw new AbortOperationException("Identifier validation logic is currently locked " +
                                                                   "to prevent concurrent access.");
                }

                // The event is released only when the current transaction ends, so the check and
                // the commit of the new identifier stay atomic with respect to other validators.
                lock (HeldValidatorLocks)
                {
                    HeldValidatorLocks.Add(held);
                }

                SvcExecutionContext.Current.ExecuteOnTransactionEnd(() =>
                {
                    lock (HeldValidatorLocks)
                    {
                        HeldValidatorLocks.Remove(held);
                    }

                    lockEvent.Set();
                });
            }

            foreach (var existingEntity in existing)
            {
                // The comparison ignores case, so "Pump" and "PUMP" count as duplicates.
                if (existingEntity.Identifier.Equals(newIdentifier, StringComparison.OrdinalIgnoreCase))
                {
                    // Matching its own current identifier is allowed; this needs a non-null
                    // entity, otherwise any match fails.
                    if (entity != null && existingEntity.Key == entity.Key)
                    {
                        // The identifier belongs to the same entity, no need to do anything.
                        continue;
                    }

                    valueFound = false;
                    break;
                }
            }

            // An empty or null-free match list counts as unique.
            if (valueFound)
            {
                errorMsg = string.Empty;
                return true;
            }
            errorMsg = "Identifier is not unique.";
            return false;
        }
    }
}
