/*
 * A project facet view model that keeps item reordering in its own field, separate from the
 * facet-reorder switch the base class exposes.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class VjcProjectFacetViewModel : ProjectFacetViewModel
    {
        private bool allowReorder;
        public VjcProjectFacetViewModel(ProjectFacet projectFacet, IViewFrame frame, IViewModel parentViewModel) :
            base(projectFacet, frame, parentViewModel)
        {
            // Item reordering starts off while facet reordering is turned on. AllowReorder reads
            // only this field, so it stays false until a caller sets it.
            allowReorder = false;
            AllowFacetReorder = true;
        }

        public override bool AllowReorder
        {
            get
            {
                return allowReorder;
            }
            set
            {
                allowReorder = value;
            }
        }
    }
}
