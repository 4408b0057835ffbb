using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Helpers;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;

namespace JaldeMex.ProcessExpert.Vjc.Project.Generators
{
    /// <summary>
    /// Utility class that contains the information needed to generate a TagContainer.
    /// </summary>
    public class ElementDataProvider
    {
        private ParticipantGenerator equipmentGenerator;

        /// <summary>
        /// Gets the name of the equipment.
        /// </summary>
        /// <value>The name of the equipment.</value>
        public string EquipmentName
        {
            get
            {
                return equipmentGenerator.Name;
            }
        }

        /// <summary>
        /// Gets the cluster.
        /// </summary>
        /// <value>The cluster.</value>
        public Cluster Cluster
        {
            get
            {
                return equipmentGenerator.Cluster;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is default cluster.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is default cluster; otherwise, <c>false</c>.
        /// </value>
        public bool IsDefaultCluster
        {
            get
            {
                return equipmentGenerator.IsDefaultCluster;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ElementDataProvider"/> class.
        /// </summary>
        /// <param name="equipGenerator">The equip generator.</param>
        public ElementDataProvider(ParticipantGenerator equipGenerator)
        {
            // The constructor does no null check. A null generator only fails later, when one of
            // the properties is read.
            this.equipmentGenerator = equipGenerator;
        }
    }
}
