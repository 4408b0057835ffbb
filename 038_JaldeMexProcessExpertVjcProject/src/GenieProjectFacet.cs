namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using Application;
    using Core;
    using Data.Attribute;
    using Data.Notification;
    using Solver;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Instantiation;
    using Tools;
    using Vjc.Common;
    using System;
    using System.Xml.Serialization;
    using Repository;
    using FoundationUtils;
    using System.Diagnostics;

    using Vjc.Project.Helpers;
    using Vjc.Templatization;
    using ProcessExpert.Project;
    using ProcessExpert.Project.Helper;
    using System.Diagnostics.CodeAnalysis;
    using Tools.Containers;

    /// <summary>
    /// GenieProjectFacet represents the generation for the graphiccontrolproject
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    [Persistible]
    public class GenieProjectFacet : SupervisionProjectFacet
    {
        /// <summary>
        /// The list for list of shape ids for LayerMapper
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private IList<short> animationObjects;

        /// <summary>
        /// generated IO device name
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private string generatedInstanceIdentifier;

        /// <summary>
        /// The cluster key
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private long clusterKey;

        /// <summary>
        /// The unique shapeId which are used in LayerMapper
        /// </summary>
        [Persistent]
        public IList<short> AnimationObjects
        {
            get
            {
                return animationObjects;
            }

            internal set
            {
                if (animationObjects != value)
                {
                    IList<short> _value = animationObjects;
                    animationObjects = value;
                    // Raises the change with the new value first and the old value second.
                    // Replacing the list with a different reference raises it, but changing the
                    // list's contents does not.
                    OnModified(PropertyExpressionHelper.GetPropertyName(() => AnimationObjects), value, _value);
                }
            }
        }

        /// <summary>
        /// GeneratedInstanceIdentifier
        /// </summary>
        [Persistent]
        public string GeneratedInstanceIdentifier
        {
            get
            {
                return generatedInstanceIdentifier;
            }

            internal set
            {
                if (generatedInstanceIdentifier != value)
                {
                    string _value = generatedInstanceIdentifier;
                    generatedInstanceIdentifier = value;
                    OnModified(PropertyExpressionHelper.GetPropertyName(() => GeneratedInstanceIdentifier), value, _value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ClusterKey
        /// </summary>
        [Persistent]
        public long ClusterKey
        {
            get
            {
                return clusterKey;
            }

            set
            {
                if (clusterKey != value)
                {
                    long _value = clusterKey;
                    clusterKey = value;
                    OnModified(PropertyExpressionHelper.GetPropertyName(() => ClusterKey), value, _value);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieProjectFacet"/> class.
        /// </summary>
        /// <param name="instanceFacet">The instance facet.</param>
        public GenieProjectFacet(InstanceFacet instanceFacet)
            : base(instanceFacet)
        {
            AnimationObjects = new List<short>();
            // The identifier is computed after the base constructor has run, so it may depend on
            // state set up there.
            GeneratedInstanceIdentifier = VjcProjectHelper.GetGeneratedInstanceIdentifier(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieProjectFacet"/> class.
        /// </summary>
        /// <param name="instanceReference">The instanceReference which was retrived from database</param>
        public GenieProjectFacet(InstanceReference instanceReference)
        {
            Identifier = instanceReference.InstanceName;
            GeneratedInstanceIdentifier = instanceReference.InstanceName;
            TemplateIdentifier = instanceReference.TemplateName;
            AnimationObjects = new List<short>();
        }

        /// <summary>
        /// Generates the genie facet.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <param name="projectFacet">The device project facet.</param>
        /// <param name="equipmentData">The equipment data.</param>
        /// <param name="validateresult">Validation result status</param>
        /// <param name="cluster">The cluster</param>
        /// <param name="isDefaultCluster">Option to know that whether the current cluster is default cluster or not</param>
        /// <returns>Returns the generate result</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public GenerateResult Generate(VjcBulkUpdate updates, ValidationResult validateresult, GenieProjectFacet projectFacet, Dictionary<long, EquipmentHierarchyData> equipmentData, Cluster cluster, bool isDefaultCluster)
        {
           // The projectFacet argument is not passed on to the generator.
           var generator =  new GenieFacetGenerator(this, updates, validateresult, equipmentData);
           GenerateResult generateResult =  generator.Generate(cluster, isDefaultCluster);
           return generateResult;
        }

        /// <summary>
        /// Generates the updated equipment from any binding without hardware reference
        /// </summary>
        /// <param name="update">The bulk update for project</param>
        /// <param name="validateresult">the validation related data</param>
        /// <param name="projectFacet">The genie project facet object</param>
        /// <param name="equipmentData">Dictionary which has the equipment data downloaded from the database</param>
        /// <param name="clusterName">Name of the cluster</param>
        /// <returns>Returns the equipment generate result</returns>
        private static GenerateResult GenerateEquipment(
            VjcBulkUpdate update,
            ValidationResult validateresult,
            GenieProjectFacet projectFacet,
            Dictionary<long, EquipmentHierarchyData> equipmentData,
            Cluster clusterName)
        {
            ParticipantElement participantElement =
                projectFacet.ParticipantElements.FirstOrDefault(
                    element => element.ClassName.Equals(typeof(Equipment).FullName));

            if (participantElement == null)
            {
               return GenerateResult.NoChange;
            }

            var generator = EquipmentElementGeneratorFactory.GetGenerator(projectFacet, update, validateresult, equipmentData, participantElement);
            // The cluster must be set on the generator before Generate is called.
            generator.Cluster = clusterName;
            
            if (generator is ExplicitEquipmentGenerator)
            {
                return generator.Generate();
            }
            
            return (GenerateResult.NoChange);
        }
        /// <summary>
        /// Relinks this instance.
        /// </summary>
        public override void Relink()
        {
            // Unlike the data facet, relinking here sends no notification.
            GenerationState = GenerationState.Modified;
            AssignmentState = AssignmentState.AssignmentCreated;
        }

        /// <summary>
        /// Reassigns this instance.
        /// </summary>
        public override void Reassign()
        {
            GenerationState = GenerationState.Modified;
            AssignmentState = AssignmentState.AssignmentCreated;
        }
        /// <summary>
        /// Updates the instance
        /// </summary>
        /// <param name="instance">The instance to be updated</param>
        /// <param name="changeInfo">The change in the folder</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected override void UpdateOnInstanceChange(ApplicationInstance instance, EntityChange changeInfo)
        {
            base.UpdateOnInstanceChange(instance, changeInfo);

            if (InstanceFacet == null || !InstanceFacet.Instance.IsValid)
            {
                return;
            }

            if (!changeInfo.PropertyChanges.OfType<PropertyChange>().Any(
                prop => prop.Name == PropertyExpressionHelper.GetPropertyName<Folder>(() => instance.Parent) ||
                        prop.Name.Equals("Area", StringComparison.OrdinalIgnoreCase)))
            {
                return;
            }

            if (AssignmentState == AssignmentState.AssignmentCreated && GenerationState != GenerationState.NeverGenerated)
            {
                ParticipantElement participantElement =
                    ParticipantElements.Where(
                        element => element.ClassName.Equals(typeof(Equipment).FullName)).FirstOrDefault();

                if (participantElement != null)
                {
                    if (!EquipmentElementGeneratorFactory.IsElementDisabled(participantElement) && EquipmentElementGeneratorFactory.IsEquipmentNameAvailable(participantElement)
                        && !EquipmentElementGeneratorFactory.IsEquipmentForHybridGeneration(participantElement))
                    {
                        // Skips marking Modified only when the equipment is enabled, named and
                        // non-hybrid, and the change includes a FolderHierarchy collection change.
                        // Unlike the data facet, ParticipantElements is not checked for null.
                        if (changeInfo.PropertyChanges.OfType<CollectionChange>().FirstOrDefault(
                            prop => prop.Name == PropertyExpressionHelper.GetPropertyName(() => instance.FolderHierarchy)) != null)
                        {
                            return;
                        }
                    }
                }

                AssignmentState = AssignmentState.Modified;
            }
        }

        /// <summary>
        /// Updates the folder change info
        /// </summary>
        /// <param name="folder">The folder to which update is getting called</param>
        /// <param name="changeInfo">The folder change info</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        protected override void UpdateOnFolderChange(ApplicationFolder folder, FolderData changeInfo)
        {
            if (InstanceFacet == null || !InstanceFacet.Instance.IsValid)
            {
                return;
            }

            if (!changeInfo.IsIdentifierModified && !changeInfo.IsParentChanged)
            {
                return;
            }

            if (AssignmentState == AssignmentState.AssignmentCreated && GenerationState != GenerationState.NeverGenerated)
            {
                ParticipantElement participantElement =
                    ParticipantElements.Where(
                        element => element.ClassName.Equals(typeof(Equipment).FullName)).
                        FirstOrDefault();

                if (participantElement != null)
                {
                    if (!EquipmentElementGeneratorFactory.IsElementDisabled(participantElement) && EquipmentElementGeneratorFactory.IsEquipmentNameAvailable(participantElement)
                        && !EquipmentElementGeneratorFactory.IsEquipmentForHybridGeneration(participantElement))
                    {
                        // An enabled, named, non-hybrid equipment ignores folder renames and
                        // moves. Every other generated facet becomes Modified.
                        return;
                    }
                }

                AssignmentState = AssignmentState.Modified;
            }
        }
    }
   
    /// <summary>
    /// The serilizable class which holds the hierarchy data
    /// </summary>
    [Serializable]
    public class ClusterEquipHierarchyData 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClusterEquipHierarchyData"/> class.
        /// </summary>
        public ClusterEquipHierarchyData()
        {
            InstanceFolderMap = new Dictionary<string, EquipmentElementInformation>();
        }

        /// <summary>
        /// Gets the instance folder map.
        /// </summary>
        /// <value>The instance folder map.</value>
        public IDictionary<string, EquipmentElementInformation> InstanceFolderMap
        {
            get; private set;
        }

        /// <summary>
        /// Updates the instance folder map.
        /// </summary>
        /// <param name="folderMap">The folder map.</param>
        public void UpdateFolderMap(IDictionary<string, EquipmentElementInformation> folderMap)
        {
            // Stores the caller's dictionary itself and does not copy it. Passing null leaves the
            // map null.
            InstanceFolderMap = folderMap;
        }
    }
}
