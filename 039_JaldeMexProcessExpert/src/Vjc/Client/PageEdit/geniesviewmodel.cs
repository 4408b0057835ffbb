/*
 * Lists the enabled genie facets of an application instance in a popup and reports the user's pick
 * through GenieSelected. Picking a genie raises the event and then closes the popup.
 */
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
	public class GenieSelectedEventArgs : EventArgs
	{
	    public GenieFacetViewModel FacetViewModel { get; set; }
	}

    public class GeniesViewModel:ViewModelBase
    {
		public event EventHandler<GenieSelectedEventArgs> GenieSelected;

		private bool isOpen;
		

        private GenieFacetViewModel selectedGenie;

        public IList<GenieFacetViewModel> DetailCollection { get; private set; }

		public GenieFacetViewModel SelectedGenie
		{
			get
			{
				return selectedGenie;
			}
			set
			{
				// Setting the genie that is already selected raises no event and leaves the popup
				// as it is.
				if (value != selectedGenie)
				{
					selectedGenie = value;
					OnGenieSelected();
				}
			}
		}

		public bool IsOpen
		{
			get { return isOpen; }
			set
			{
				if (value != IsOpen)
				{
					isOpen = value;
					RaiseViewModelPropertyChanged("IsOpen");
				}
			}
		}
		public GeniesViewModel(ApplicationInstance instance, IViewFrame frame):base(instance, frame)
	    {
			var facets = instance.Facets
				.Where(f => f.IsEnabled)
				.Where(f => f.Template is Genie);

			DetailCollection = facets.Select(g => new GenieFacetViewModel(g, frame)).ToList();

			// The popup opens only when at least one genie exists, so an instance without genies
			// never shows it.
			if (DetailCollection.Count > 0) IsOpen = true;

	    }

        private void OnGenieSelected()
        {
		    // Copying the handler first keeps it from changing between the null check and the
		    // call.
		    var selected = GenieSelected;
			if (selected != null)
			{
			    selected(this, new GenieSelectedEventArgs() { FacetViewModel = selectedGenie});
			}
			IsOpen = false;
        }
    }
}
