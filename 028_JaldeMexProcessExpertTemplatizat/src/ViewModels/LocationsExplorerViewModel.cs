/*
 * Lists, in a tool panel, the locations of the edited base template. Startup and each aggregate
 * update run a GetBaseTemplateLocations query on the editor's Original. The asynchronous callback
 * wraps each returned Reference in a LocationsExplorerItemViewModel and swaps in the new
 * collection. Updates mark the tool busy, dispose and clear the old items, and only the callback
 * clears the busy flag.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Messaging;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.EventArgs;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.EventInformation;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Repository.Contracts;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    public class LocationsExplorerViewModel : ToolEditorViewModel
    {
        /// <summary>
        /// Field which holds other field used to raise the property changed event.
        /// </summary>
        private ObservableCollection<LocationsExplorerItemViewModel> locations;
        
        /// <summary>
        /// Gets a connection between an aggregate-part (cabinet) and the Location.
        /// </summary>
        [RaisePropertyChanged]
        public ObservableCollection<LocationsExplorerItemViewModel> Locations
        {
            get
            {
                return this.locations;
            }

            set
            {
                if (!ReferenceEquals(this.locations, value))
                {
                    this.locations = value;
                    this.RaiseViewModelPropertyChanged("Locations");
                }
            }
        }

        public LocationsExplorerViewModel(IViewFrame viewFrame)
            :base(viewFrame)
        {
            ToolName = Strings.LocationsExplorer;
            AllowClose = true;
        }

        public override void OnEditorStartup()
        {
            this.LoadLocations();
            // Startup is marked complete right after the query is issued, not when its result
            // arrives.
            IsStartupComplete = true;
        }

        public override void OnAggregateUpdated()
        {
            // Busy stays true from here until LocationsResult runs.
            IsToolBusy = true;
            this.DisposeLocations();                
            this.LoadLocations();
        }

        private void LoadLocations()
        {
            Frame.DomainObjectService.ExecuteQuery(new GetBaseTemplateLocations
            {
                Target = Context.Editor.Original                
            })
            .ProceedWith(this.LocationsResult);  
        }

        private void LocationsResult(Result result)
        {
            // Expects the query to return ResultObject<IEnumerable<Reference>>; any other result
            // type makes this cast throw.
            ResultObject<IEnumerable<Reference>> queryResult = (ResultObject<IEnumerable<Reference>>)result;
            // Replaces the whole collection instead of refilling it, so one Locations change
            // notification is raised.
            this.Locations = GenerateItems(queryResult.Result);
            
            this.IsToolBusy = false;
                
        }

        private ObservableCollection<LocationsExplorerItemViewModel> GenerateItems(IEnumerable<Reference> newEnumerable)
        {
            ObservableCollection<LocationsExplorerItemViewModel> collectionResult = new ObservableCollection<LocationsExplorerItemViewModel>();

            // Each item gets the context's view frame and, through its constructor, builds its
            // path and subscribes to its parent nodes.
            foreach (LocationsExplorerItemViewModel item in newEnumerable.Select(BaseTemplates => new LocationsExplorerItemViewModel(BaseTemplates, this.Context.ViewFrame)))
            {
                collectionResult.Add(item);
            }

            return collectionResult;
        }

        /// <summary>
        /// Method used to dispose all the ViewModels.
        /// </summary>
        private void DisposeLocations()
        {
            if (Locations == null)
            {
                return;
            }

            // Iterates a copy of the list, and each item is disposed before the collection is
            // cleared.
            foreach (LocationsExplorerItemViewModel item in Locations.ToList())
            {
                item.Dispose();
            }

            // Locations is null until the first query returns; that case returns early above.
            Locations.Clear();
        }

        protected override void CleanUpmanagedResources()
        {
            // Items are disposed before base cleanup runs.
            this.DisposeLocations();
            base.CleanUpmanagedResources();
        }
    }
}
