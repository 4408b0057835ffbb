namespace JaldeMex.ProcessExpert.Application
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Instantiation;

    /// <summary>
    /// In-memory pool of identifier values for one database. Changes are tagged with a transaction
    /// id and kept in ModifiedParameterLists until that transaction commits or rolls back. Not
    /// thread-safe; callers lock the instance.
    /// </summary>
    internal class IdentifierPool
    {
        /// <summary>
        /// Stores identifiers in a structure
        /// { "IDENTIFIER" : [ {Parameter Metadata for Parameter 1}, {Parameter Metadata for Parameter 2} ] }.
        /// </summary>
        Dictionary<string, List<ParameterLite>> Identifiers { get; set; }

        /// <summary>
        /// Stores lists that have been modified by the transaction.
        ///	{ "TRANSACTIONGUID" : { "IDENTIFIER" : [ {List that was modified} ] } }.
        /// </summary>
        Dictionary<Guid, Dictionary<string, List<ParameterLite>>> ModifiedParameterLists { get; set; }

        /// <summary>
        /// Stores instance counter for each template configured in the instance.
        /// </summary>
        Dictionary<string, long> InstanceUniqueNumbers { get; set; }
        
        /// <summary>
        /// Initializes an Identifier pool.
        /// </summary>
        public IdentifierPool()
        {
            Identifiers = new Dictionary<string, List<ParameterLite>>();
            ModifiedParameterLists = new Dictionary<Guid, Dictionary<string, List<ParameterLite>>>();
            InstanceUniqueNumbers = new Dictionary<string, long>();
        }

        /// <summary>
        /// Rolls back the changes made by a transaction.
        /// </summary>
        /// <param name="inMemoryLongEditionId">In this case, Transaction Id</param>
        public void RollbackTransaction(Guid inMemoryLongEditionId)
        {
            // An empty id falls back to the current context's transaction id, which is the same
            // rule used when changes are recorded.
            Guid transactionId = inMemoryLongEditionId == Guid.Empty ? TransactionId() : inMemoryLongEditionId;
            var transactionIdString = transactionId.ToString();
            Dictionary<string, List<ParameterLite>> modifiedParameterList;
            if (!ModifiedParameterLists.TryGetValue(transactionId, out modifiedParameterList))
            {
                return;
            }

            // The entry is removed before the lists are processed, so a second rollback for the
            // same id does nothing.
            ModifiedParameterLists.Remove(transactionId);
            foreach (var modifiedItem in modifiedParameterList)
            {
                foreach (var modifiedParameter in modifiedItem.Value.ToList())
                {
                    if (modifiedParameter.TransactionId == transactionIdString)
                    {
                        // A transient entry is the committed original that was tagged during the
                        // transaction; rollback restores it. Entries added by the transaction are
                        // removed.
                        if (modifiedParameter.Transient)
                        {
                            modifiedParameter.TransactionId = string.Empty;
                            modifiedParameter.Transient = false;
                        }
                        else
                        {
                            modifiedItem.Value.Remove(modifiedParameter);
                        }
                    }
                }

                // The empty list is dropped so that lookups and the transaction maps do not keep
                // empty identifiers.
                if (modifiedItem.Value.Count == 0)
                {
                    Identifiers.Remove(modifiedItem.Key);
                }
            }
        }

        /// <summary>
        /// Commits the changes made by a transaction.
        /// </summary>
        /// <param name="inMemoryLongEditionId">In this case, Transaction Id</param>
        public void CommitTransaction(Guid inMemoryLongEditionId)
        {
            Guid transactionId = inMemoryLongEditionId == Guid.Empty ? TransactionId() : inMemoryLongEditionId;
            var transactionIdString = transactionId.ToString();
            Dictionary<string, List<ParameterLite>> modifiedParameterList;
            if (!ModifiedParameterLists.TryGetValue(transactionId, out modifiedParameterList))
            {
                return;
            }

            ModifiedParameterLists.Remove(transactionId);
            foreach (var modifiedItem in modifiedParameterList)
            {
                foreach (var modifiedParameter in modifiedItem.Value.ToList())
                {
                    if (modifiedParameter.TransactionId == transactionIdString)
                    {
                        // On commit, deleted copies and the tagged originals they replaced are
                        // dropped; new entries are kept and lose their tag, which makes them
                        // committed.
                        if (modifiedParameter.Deleted || modifiedParameter.Transient)
                        {
                            modifiedItem.Value.Remove(modifiedParameter);
                        }
                        else
                        {
                            modifiedParameter.TransactionId = string.Empty;
                        }
                    }
                }

                if (modifiedItem.Value.Count == 0)
                {
                    Identifiers.Remove(modifiedItem.Key);
                }
            }
        }

        /// <summary>
        /// Gets a read only list of parameters based on the identifier
        /// </summary>
        /// <param name="identifier">Identifier to look up</param>
        /// <returns>Read only list of parameters</returns>
        public IEnumerable<ParameterLite> GetParametersByIdentifier(string identifier)
        {
            // Entries that the current transaction deleted or superseded are hidden from this
            // transaction only; other transactions still see them until commit.
            var transactionId = TransactionId();
            string transactionIdString = transactionId.ToString();

            List<ParameterLite> collection;
            if (!Identifiers.TryGetValue(identifier, out collection))
            {
                collection = new List<ParameterLite>();
            }

            // A copy is returned, so callers cannot change the pool through it.
            var deletedList = collection.ToList();
            foreach (var deletedItem in collection.Where(existingParameter => existingParameter.TransactionId == transactionIdString && (existingParameter.Deleted || existingParameter.Transient)))
            {
                deletedList.Remove(deletedItem);
            }

            return deletedList;
        }

        /// <summary>
        /// Encapsulates the creation of the ParameterLite objects.
        /// Useful if the parameter metadata changes in the future.
        /// Just add the new property here and every thing stays intact.
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="value">Identifier Value</param>
        /// <param name="transactionId">Used Transaction Id</param>
        /// <returns>ParameterLite</returns>
        ParameterLite AddIdentifier(IdentifierParameter parameter, string value, string transactionId)
        {
            // Requires parameter.Instance to be non-null. The entry is appended without checking
            // for duplicates.
            var data = new ParameterLite
                           {
                               InstanceKey = parameter.Instance.Key,
                               Key = parameter.Key,
                               TemplateIdentifier = parameter.TemplateIdentifier,
                               TransactionId = transactionId
                           };

            List<ParameterLite> idParameters;
            if (!Identifiers.TryGetValue(value, out idParameters))
            {
                idParameters = new List<ParameterLite>();
                Identifiers.Add(value, idParameters);
            }

            idParameters.Add(data);
            return data;
        }

        /// <summary>
        /// Adds the initial identifier parameters to the pool
        /// </summary>
        /// <param name="parameter">Parameter</param>
        public void AddInitialIdentifier(IdentifierParameter parameter)
        {
            // Parameters whose parent is disabled, and empty values, are not loaded into the pool.
            if (parameter.IsParentEnabled && !string.IsNullOrEmpty(parameter.Value))
            {
                AddIdentifier(parameter, parameter.Value.ToUpperInvariant(), string.Empty);
            }
        }
        
        /// <summary>
        /// Adds Identifier
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="value">Identifier Value</param>
        public void AddIdentifier(IdentifierParameter parameter, string value)
        {
            var transactionId = TransactionId().ToString();
            List<ParameterLite> existingParameters;

            // if we find a list for the value
            if (Identifiers.TryGetValue(value, out existingParameters))
            {
                // find out the transaction is for this
                var parameterLite = existingParameters.FirstOrDefault(p => p.Key == parameter.Key && p.TransactionId == transactionId && !p.Transient);
                if (parameterLite != null)
                {
                    // if it is a case of switching the identifiers, the base of the parameter will be the deleted one.
                    // undo both the changes, removing the addition and unmarking the deletion
                    if (parameterLite.Base != null && existingParameters.Contains(parameterLite.Base))
                    {
                        existingParameters.Remove(parameterLite);
                        parameterLite.Base.TransactionId = string.Empty;
                        parameterLite.Base.Transient = false;
                    }
                    else
                    {
                        // simply unmark the deletion flag
                        parameterLite.Deleted = false;
                    }

                    return;
                }
            }

            // The entry is created with the current transaction id and recorded so that commit or
            // rollback will process its list.
            AddIdentifier(parameter, value, transactionId);
            existingParameters = Identifiers[value];
            AddToModifiedParameterList(value, existingParameters);
        }

        /// <summary>
        /// Removes Identifier
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="value">Identifier Value</param>
        public void RemoveIdentifier(IdentifierParameter parameter, string value)
        {
            // Create a shadow copy of the parameter so that
            // rollback is possible.
            var existingParameter = GetOrCreateParameter(parameter, value);
            // If the value is not in the pool, a message is logged and nothing is marked.
            if (existingParameter != null)
            {
                existingParameter.Deleted = true;
            }
        }
        
        /// <summary>
        /// Rename identifier
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="oldValue">Old Identifier Value</param>
        /// <param name="newValue">New Identifier Value</param>
        public void RenameIdentifier(IdentifierParameter parameter, string oldValue, string newValue)
        {
            // If the Key doesn't exist, GetOrCreateParameter will automatically take care of creating the 
            // base to satisfy the rollback.
            // If the Key already exists, it is a basic operation of swapping two identifiers.
            ParameterLite  existingParameter = GetOrCreateParameter(parameter, oldValue);
            // If oldValue is not pooled, GetOrCreateParameter returns null without creating an
            // entry, so the new value is added as a new entry instead.
            if (existingParameter == null)
            {
                AddIdentifier(parameter, newValue);
                return;
            }

            List<ParameterLite> existingParameters = Identifiers[oldValue];
            existingParameters.Remove(existingParameter);

            if (!Identifiers.TryGetValue(newValue, out existingParameters))
            {
                existingParameters = new List<ParameterLite>();
                Identifiers.Add(newValue, existingParameters);
            }
            // The copy carries its Base link into the new list, while the original stays, tagged,
            // in the old list. Rollback clears the tag on the original and drops the copy.
            existingParameters.Add(existingParameter);
            AddToModifiedParameterList(newValue, existingParameters);
        }

        /// <summary>
        /// GetOrCreateParameter.  
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <param name="oldValue">Identifier Value to look</param>
        /// <returns>Parameter</returns>
        ParameterLite GetOrCreateParameter(IdentifierParameter parameter, string oldValue)
        {
            ParameterLite existingParameter = null;
            if (Identifiers.ContainsKey(oldValue))
            {
                var transactionId = TransactionId().ToString();
                var existingParameters = Identifiers[oldValue];
                ParameterLite updatedParameter = null;
                foreach (var item in existingParameters)
                {
                    if (item.Key == parameter.Key)
                    {
                        // An untagged match is a committed entry. It is tagged as transient so
                        // that this transaction hides it and a rollback restores it.
                        if (string.IsNullOrEmpty(item.TransactionId))
                        {
                            updatedParameter = item;
                            // Mark that a transaction is in effect
                            // on this parameter
                            item.TransactionId = transactionId;

                            // Mark that this item is
                            // transient within the transaction
                            item.Transient = true;
                            break;
                        }

                        // An entry already added by this transaction is reused instead of being
                        // copied again.
                        if (item.TransactionId == transactionId && !item.Transient)
                        {
                            existingParameter = item;
                            break;
                        }
                    }
                }
                
                // This also runs when a matching entry belongs to another transaction; the new
                // copy then has a null Base.
                if (existingParameter == null)
                {
                    // In this case, the parameter was not added or deleted in the current transaction
                    // Hence, we create a copy of the metadata to record the changes made by the current transaction
                    existingParameter = AddIdentifier(parameter, oldValue, transactionId);
                    existingParameter.Base = updatedParameter;
                }

                // The old value's list is recorded even if it later becomes empty, so that commit
                // or rollback can remove the identifier.
                AddToModifiedParameterList(oldValue, existingParameters);
            }
            else
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info(
                    CultureInfo.InvariantCulture,
                    "Identifier not found for the key '{0}'.",
                    oldValue);
            }

            return existingParameter;
        }

        /// <summary>
        /// Tracks changes to the parameter metadata lists, so it can be used for rollback and commit.
        /// </summary>
        /// <param name="value">Indentifier value</param>
        /// <param name="existingParameters">List of existing parameters</param>
        void AddToModifiedParameterList(string value, List<ParameterLite> existingParameters)
        {
            var transactionId = TransactionId();
            Dictionary<string, List<ParameterLite>> transactionMap;
            if (!ModifiedParameterLists.TryGetValue(transactionId, out transactionMap))
            {
                transactionMap = new Dictionary<string, List<ParameterLite>>();
                ModifiedParameterLists.Add(transactionId, transactionMap);
            }

            if (!transactionMap.ContainsKey(value))
            {
                transactionMap.Add(value, existingParameters);
            }
        }

        /// <summary>
        /// Gets the TransactionId from the Execution Context.
        /// There are three possibilities
        /// 1) A named transaction
        /// 2) An Unnamed transaction
        /// 3) No transaction
        /// Each of them MUST be unique across the system.
        /// Hence they are Guids.
        /// Guid.Empty value is allowed in 3rd case.
        /// </summary>
        /// <returns>Any transactionid that can be used to lock a point in time.</returns>
        static Guid TransactionId()
        {
            var transactionLongEditionId = SvcExecutionContext.Current.Info.InvocationInfo.InMemoryLongEditionId;
            var longEditionId = SvcExecutionContext.Current.Info.InvocationInfo.BatchEditionId;
            var currentId = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId;

            // The precedence is in-memory edition id, then batch edition id, then invocation id.
            // The same order must hold everywhere, or changes would not match their commit.
            if (transactionLongEditionId != Guid.Empty)
            {
                return transactionLongEditionId;
            }

            if (longEditionId != Guid.Empty)
            {
                return longEditionId;
            }

            return currentId;
        }

        /// <summary>
        /// Gets the unique counter for the instance(s) of a template(based on template identifier)
        /// </summary>
        /// <param name="templateIdentifier">Identifier of the template</param>
        /// <returns>The next available unique number for the template </returns>
        public long GetUniqueNumberFor(string templateIdentifier)
        {
            // Counters start at 1 and are kept only in memory, not loaded from stored instances.
            if (!InstanceUniqueNumbers.TryGetValue(templateIdentifier, out long number))
            {
                number = 1;
                InstanceUniqueNumbers.Add(templateIdentifier, number);
            }

            return number;
        }

        /// <summary>
        /// Sets the number to the Key
        /// </summary>
        /// <param name="templateIdentifier">Identifier of the template which is used to name the instance</param>
        /// <param name="number">Number to be set as the counter for the instance</param>
        public void SetUniqueNumberFor(string templateIdentifier, long number)
        {
            if (!InstanceUniqueNumbers.ContainsKey(templateIdentifier))
            {
                InstanceUniqueNumbers.Add(templateIdentifier, number);
            }
            else
            {
                // The value is overwritten without comparison, so a lower number can move the
                // counter back.
                InstanceUniqueNumbers[templateIdentifier] = number;
            }
        }
    }

    /// <summary>
    /// Encapsulates the metadata of the parameter 
    /// </summary>
    public class ParameterLite
    {
        /// <summary>
        /// Used to maintain a link between an existing parameter and the transient changes 
        /// to that parameter. Since transient parameters are temporarily added to the existing
        /// parameters, we need to simply unmark the base when the change is undone.
        /// </summary>
        public ParameterLite Base
        {
            get;
            set;
        }

        /// <summary>
        /// Key of the instance
        /// </summary>
        public long InstanceKey
        { 
            get; 
            set; 
        }

        /// <summary>
        /// Key of the parameter
        /// </summary>
        public long Key
        { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Identifier of the template
        /// </summary>
        public string TemplateIdentifier
        { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Transaction Id
        /// </summary>
        public string TransactionId
        { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Deleted Flag
        /// </summary>
        public bool Deleted
        { 
            get; 
            set; 
        }
        
        /// <summary>
        /// Transient Flag
        /// </summary>
        public bool Transient
        { 
            get; 
            set;
        }
    }
}
