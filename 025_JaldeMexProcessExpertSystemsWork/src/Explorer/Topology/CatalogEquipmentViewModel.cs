/*
 * Catalog tree leaf for a piece of equipment whose icon follows its Type. Assigning Type picks a
 * resource key and replaces GraphicDesign, which raises a change notification for the view.
 * Checking state is inherited from CatalogHierarchyViewModel; the logic-driven check path records
 * a flag and asks the parent to recompute its aggregate state.
 */
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    public class CatalogEquipmentViewModel : CatalogHierarchyViewModel
    {
        private bool isEquipmentChecked;

        /// <summary>
        /// Default icon used until Type is first assigned.
        /// </summary>
        private GraphicDesign equipmentDesign = new GraphicDesign(typeof(CatalogEquipmentViewModel), typeof(CatalogEquipmentViewModel), "TwsEquipment");

        private string type;

        #region Properties

        public XElement OriginalXml { get; set; }

        public override bool? IsChecked
        {
            get
            {
                return base.IsChecked;
            }

            set
            {
                base.IsChecked = value;
            }
        }

        public override string Type
        {
            get
            {
                return type;
            }

            set
            {
                type = value;
                // Every assignment, even of the same value, builds a new GraphicDesign and raises
                // GraphicDesign changed.
                SetGraphicDesign();
            }
        }

        public override GraphicDesign GraphicDesign
        {
            get
            {
                return equipmentDesign;
            }

            set
            {
                equipmentDesign = value;
                RaiseViewModelPropertyChanged("GraphicDesign");
            }
        }

        #endregion

        #region Constructors

        public CatalogEquipmentViewModel(CatalogViewModel catalogViewModel)
            : base(catalogViewModel)
        {
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps Type to an icon key by exact, case-sensitive string match. For example "Station
        /// Node" gives "TwsStationNode", while null or any unlisted text falls back to
        /// "TwsEquipment".
        /// </summary>
        private void SetGraphicDesign()
        {
            string iconPath = "TwsEquipment";
            switch (Type)
            {
                case "Ethernet Network":
                    iconPath = "TwsNetworkDesign";
                    break;
                case "Station Node":
                    iconPath = "TwsStationNode";
                    break;
                case "Modbus TCP Device-IO":
                    iconPath = "TwsCompositeAppDesign";
                    break;
                default:
                    iconPath = "TwsEquipment";
                    break;
            }

            GraphicDesign = new GraphicDesign(typeof(CatalogEquipmentViewModel), typeof(CatalogEquipmentViewModel), iconPath);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Skips all work when the flag already matches. Otherwise the parent re-evaluates its
        /// tri-state value from its children before IsChecked changed is raised.
        /// </summary>
        public override void CheckByLogic(bool value)
        {
            if (this.isEquipmentChecked != value)
            {
                this.isEquipmentChecked = value;
                this.UpdateOuterHierarchy();
                this.RaiseViewModelPropertyChanged("IsChecked");
            }
        }

        #endregion
    }
}
