/*
 * Describes a selection over a virtualized list as an abstract multitarget command.
 * AllItemsSelected flags a whole-list selection, and ExcludedItemKeys and FilteredItemKeys carry
 * long item keys. This class only holds and serializes these three values and does not combine
 * them itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.AppLogging;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    [DataContract(Name = "VirtualizedItemSelectionCommand", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class VirtualizedItemSelectionCommand : 
        StaticMultitargetCommand
    {
        #region FEATUREIDEA: 1150666: Virtualization
        /// <summary>
        /// False by default, so a command that never sets it reads as not selecting the whole list.
        /// </summary>
        private bool _allitemsselected;
        /// <summary>
        /// Both key lists start null, and their setters replace the whole list, so readers must
        /// handle null as well as an empty list.
        /// </summary>
        private List<long> _excludeditemkeys;
        private List<long> _filtereditemkeys;

        [DataMember(Name = "AllItemsSelected")]
        public bool AllItemsSelected
        {
            get {return _allitemsselected;} 
            set{_allitemsselected = value;}
        }

        [DataMember(Name = "ExcludedItemKeys")]
        public List<long> ExcludedItemKeys
        {
            get {return _excludeditemkeys;} 
            set{_excludeditemkeys = value;}
        }

        [DataMember(Name = "FilteredItemKeys")]
        public List<long> FilteredItemKeys
        {
            get { return _filtereditemkeys; }
            set { _filtereditemkeys = value; }
        }        
        #endregion

        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override void Initialize()
        {
        }
    }
}
