/*
 * Loads the installed systems and their instance counts when the About window's system tab is
 * built. It exposes them as an observable collection, plus an availability flag and a fallback
 * message. ExecuteCodeBasedOnServiceRun picks one of two sources for the list: the local service
 * hub or the data exchange handler. Each entry then becomes one SystemDetails row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceProcess;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Utilities.AsyncJobProcessor;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.Dashboard.AboutWindow
{
    public class SystemDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Instantiate new about box detail view
        /// </summary>
        public SystemDetailsViewModel()
        {
            // The collection is created before Initializate runs because that method adds rows to
            // it.
            SystemDetailsCollection = new ObservableCollection<SystemDetails>();

            Initializate();
        }

        /// <summary>
        /// Gets SystemDetailsCollection
        /// </summary>
        public ObservableCollection<SystemDetails> SystemDetailsCollection { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether details are available
        /// </summary>
        [RaisePropertyChanged]
        public bool DetailsAvailable { get; set; }

        /// <summary>
        /// Gets or sets a message for when details are not available
        /// </summary>
        [RaisePropertyChanged]
        public string MessageWhenDetailsNotAvailable { get; set; }

        private void Initializate()
        {           
            List<Tuple<string, int>> systemInstanceDetails = null;

            List<SystemInstanceCountDetails> tempSystemsInstanceCountList = null;

            // Both delegates write the same local, which is read right after this call returns. If
            // a source leaves it null, that is reported as a retrieval failure.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(
            // Local Service is available synchronous
            () =>
            {
                tempSystemsInstanceCountList = PlatformServiceHub.Instance.AboutBoxManagement.FetchSystemDetails();
            },
            // callback on BackgroundWork to get the installed systems & instance count
            () =>
            {
                tempSystemsInstanceCountList = DataExchangeHandler.GetSystemInstanceCountDetails();
            });

            if (tempSystemsInstanceCountList != null)
            {
                // Each entry becomes a (name, count) pair in the same order. An empty source list
                // yields an empty list, not null, so it reaches the "no systems" branch.
                systemInstanceDetails = tempSystemsInstanceCountList.Select((systemInstanceCount) =>
                {
                    return new Tuple<string, int>(systemInstanceCount.SystemName, systemInstanceCount.InstanceCount);
                }).ToList();
            }

            // There are three outcomes. Null means the details could not be retrieved, and an
            // empty list means no systems exist; in both cases DetailsAvailable keeps its default
            // of false. Otherwise rows are added, so two entries give two rows and
            // DetailsAvailable becomes true.
            if (systemInstanceDetails != null)
            {
                if (systemInstanceDetails.Count == 0)
                {                    
                    MessageWhenDetailsNotAvailable = TextResources.AboutWindowSystemDoNotExist;
                }
                else
                {
                    foreach (Tuple<string, int> detail in systemInstanceDetails)
                    {
                        SystemDetailsCollection.Add(new SystemDetails(detail.Item1, detail.Item2));
                    }

                    DetailsAvailable = true;
                }
            }
            else
            {
                MessageWhenDetailsNotAvailable = TextResources.AboutWindowCanNotRetrieveSystemDetails;
            }             
        }
    }
}
