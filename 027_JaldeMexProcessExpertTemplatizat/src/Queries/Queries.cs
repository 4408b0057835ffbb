/*
 * Declares the query messages of the templatization layer and the payload shapes some of them are
 * declared with. Each query derives from the generic Query base, or from QueryValue in the case of
 * IsExternallyReferenced, and its type argument names the shape it is declared with. Inputs travel
 * as DataMember properties over private fields, with no validation, copying or defaults, so unset
 * members deserialize as null or false. GetUsagesResult, SaveTemplateInformationResult and
 * CopyResult are plain data contracts rather than requests; GetUsages and the two save-option
 * queries name the first two as type arguments. Members typed object or an interface need their
 * runtime types to be resolvable by DataContractSerializer.
 */
namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.Caching;
    using JaldeMex.ProcessExpert.Cloning;
    using JaldeMex.ProcessExpert.Common;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Faulting;
    using JaldeMex.ProcessExpert.Presentation;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Templatization.Transient;

    /// <summary>
    /// This query carries an Identifier/Version pair and a NewIdentifier/NewVersion pair, plus two
    /// bool switches. Because deserialization runs no initializers, a sender that sets neither
    /// switch sends both as false.
    /// </summary>
    [DataContract(Name = "IsTemplateIdentifierValid", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class IsTemplateIdentifierValid : Query<TemplateValidateResult>
    {
        #region DataMembers

        private string _identifier;
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }

        /// <summary>
        /// Version is the Version type here, while GetTemplateCatalog and GetSaveOptions carry
        /// Version as a string. The property shares its type's name, and C# resolves which one is
        /// meant from context.
        /// </summary>
        private Version _version;
        [DataMember(Name = "Version")]
        public Version Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        private string _newidentifier;
        [DataMember(Name = "NewIdentifier")]
        public string NewIdentifier
        {
            get
            {
                return _newidentifier;
            }
            set
            {
                _newidentifier = value;
            }
        }

        private Version _newversion;
        [DataMember(Name = "NewVersion")]
        public Version NewVersion
        {
            get
            {
                return _newversion;
            }
            set
            {
                _newversion = value;
            }
        }

        /// <summary>
        /// This switch defaults to false, so it must be set to true explicitly for the message to
        /// request it.
        /// </summary>
        private bool _validateidentifierformat;
        [DataMember(Name = "ValidateIdentifierFormat")]
        public bool ValidateIdentifierFormat
        {
            get
            {
                return _validateidentifierformat;
            }
            set
            {
                _validateidentifierformat = value;
            }
        }

        private bool _proposenewversion;
        [DataMember(Name = "ProposeNewVersion")]
        public bool ProposeNewVersion
        {
            get
            {
                return _proposenewversion;
            }
            set
            {
                _proposenewversion = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// This query has no members, so it is identified only by its contract name, and its declared
    /// type argument is IList&lt;string&gt;.
    /// </summary>
    [DataContract(Name = "GetExternalReferencesSystems", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternalReferencesSystems : Query<IList<string>>
    {

    }

    [DataContract(Name = "GetExternalReferences", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternalReferences : Query<IList<Entity>>
    {
        #region DataMembers

        /// <summary>
        /// A property named System makes the simple name System bind to this string inside the
        /// class. Any fully qualified reference to the System namespace written here therefore
        /// needs the global:: alias.
        /// </summary>
        private string _system;
        [DataMember(Name = "System")]
        public string System
        {
            get
            {
                return _system;
            }
            set
            {
                _system = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetSupportedTypesLimit", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSupportedTypesLimit : Query<List<ObjectLimit>>
    {

    }

    /// <summary>
    /// This query has no inputs, and its declared type argument is a dictionary keyed by long.
    /// </summary>
    [DataContract(Name = "GetTemplateInformation", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetTemplateInformation : Query<Dictionary<long, TemplateInformation>>
    {

    }

    [DataContract(Name = "GetTemplateCatalog", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetTemplateCatalog : Query<XElement>
    {
        #region DataMembers

        private string _identifier;
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }

        /// <summary>
        /// Version is a string here, not the Version type, so the message does no parsing or format
        /// check, and an absent version is simply null.
        /// </summary>
        private string _version;
        [DataMember(Name = "Version")]
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// LoadTemplateData, GetUpdateTemplateCatalog and GetDeferredPortPath declare no members, so
    /// everything they need beyond the contract name comes from outside the message.
    /// </summary>
    [DataContract(Name = "LoadTemplateData", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class LoadTemplateData : Query<IEnumerable<Entity>>
    {

    }

    [DataContract(Name = "GetUpdateTemplateCatalog", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUpdateTemplateCatalog : Query<XElement>
    {

    }

    [DataContract(Name = "GetDeferredPortPath", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetDeferredPortPath : Query<string>
    {

    }

    [DataContract(Name = "GetPurgeCatalog", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetPurgeCatalog : Query<XElement>
    {
        #region DataMembers

        /// <summary>
        /// The elements are typed object, so every runtime type placed in this list must be known
        /// to DataContractSerializer, or serializing the query throws.
        /// </summary>
        private List<object> _targets;
        [DataMember(Name = "Targets")]
        public List<object> Targets
        {
            get
            {
                return _targets;
            }
            set
            {
                _targets = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "IsExternallyReferenced", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class IsExternallyReferenced : QueryValue<bool>
    {
        #region DataMembers

        /// <summary>
        /// This query takes a Template, while GetNewIdentifier and GetDefaultReference take a
        /// BaseTemplate, and it derives from QueryValue&lt;bool&gt; rather than Query.
        /// </summary>
        private Template _aggregate;
        [DataMember(Name = "Aggregate")]
        public Template Aggregate
        {
            get
            {
                return _aggregate;
            }
            set
            {
                _aggregate = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetExternallyReferencedTemplates", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetExternallyReferencedTemplates : Query<IEnumerable<Template>>
    {

    }

    [DataContract(Name = "GetNewIdentifier", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetNewIdentifier : Query<string>
    {
        #region DataMembers

        private BaseTemplate _aggregate;
        [DataMember(Name = "Aggregate")]
        public BaseTemplate Aggregate
        {
            get
            {
                return _aggregate;
            }
            set
            {
                _aggregate = value;
            }
        }

        /// <summary>
        /// Etymon is a plain string sent alongside Aggregate, and nothing in this class links or
        /// checks the two together.
        /// </summary>
        private string _etymon;
        [DataMember(Name = "Etymon")]
        public string Etymon
        {
            get
            {
                return _etymon;
            }
            set
            {
                _etymon = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetDefaultReference", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetDefaultReference : Query<Reference>
    {
        #region DataMembers

        private BaseTemplate _origin;
        [DataMember(Name = "Origin")]
        public BaseTemplate Origin
        {
            get
            {
                return _origin;
            }
            set
            {
                _origin = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetBaseTemplateLocations", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetBaseTemplateLocations : Query<IEnumerable<Reference>>
    {

    }

    [DataContract(Name = "GetSearchNodes", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSearchNodes : Query<IList<NodePath>>
    {
        #region DataMembers

        /// <summary>
        /// The aggregate here is typed as Group, unlike the template-typed aggregates of the
        /// neighbouring queries.
        /// </summary>
        private Group _aggregate;
        [DataMember(Name = "Aggregate")]
        public Group Aggregate
        {
            get
            {
                return _aggregate;
            }
            set
            {
                _aggregate = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetTaxonomy", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetTaxonomy : Query<IEnumerable<Entity>>
    {

    }

    [DataContract(Name = "GetSupportedBaseTemplates", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSupportedBaseTemplates : Query<IEnumerable<BaseTemplate>>
    {

    }

    [DataContract(Name = "GetSupportedTypes", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSupportedTypes : Query<List<string>>
    {

    }

    /// <summary>
    /// This class has no data members, so it serializes as an empty element. The Copy query below
    /// is declared with string, not with this type.
    /// </summary>
    [DataContract(Name = "CopyResult", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class CopyResult
    {

    }

    /// <summary>
    /// This class is the element type of the list that GetUsages is declared with. It groups a
    /// BaseTemplate with its Usages and an IsTemporal flag that stays false unless set.
    /// </summary>
    [DataContract(Name = "GetUsagesResult", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUsagesResult
    {
        #region DataMembers

        private bool _istemporal;
        [DataMember(Name = "IsTemporal")]
        public bool IsTemporal
        {
            get
            {
                return _istemporal;
            }
            set
            {
                _istemporal = value;
            }
        }

        private BaseTemplate _basetemplate;
        [DataMember(Name = "BaseTemplate")]
        public BaseTemplate BaseTemplate
        {
            get
            {
                return _basetemplate;
            }
            set
            {
                _basetemplate = value;
            }
        }

        /// <summary>
        /// The elements are typed object, so the same known-type rule as GetPurgeCatalog.Targets
        /// applies to every entry.
        /// </summary>
        private List<object> _usages;
        [DataMember(Name = "Usages")]
        public List<object> Usages
        {
            get
            {
                return _usages;
            }
            set
            {
                _usages = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetUsages", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetUsages : Query<IList<GetUsagesResult>>
    {

    }

    /// <summary>
    /// Both GetSaveOptions and GetSaveVersionOptions name this class as their type argument, so a
    /// member added here appears in the shape of both.
    /// </summary>
    [DataContract(Name = "SaveTemplateInformationResult", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class SaveTemplateInformationResult
    {
        #region DataMembers

        private bool _isused;
        [DataMember(Name = "IsUsed")]
        public bool IsUsed
        {
            get
            {
                return _isused;
            }
            set
            {
                _isused = value;
            }
        }

        /// <summary>
        /// The setter stores the given reference; the field is null when unset, which on the wire
        /// is a nil element rather than an empty list.
        /// </summary>
        private List<Version> _versions;
        [DataMember(Name = "Versions")]
        public List<Version> Versions
        {
            get
            {
                return _versions;
            }
            set
            {
                _versions = value;
            }
        }

        private List<object> _locations;
        [DataMember(Name = "Locations")]
        public List<object> Locations
        {
            get
            {
                return _locations;
            }
            set
            {
                _locations = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetSaveOptions", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSaveOptions : Query<SaveTemplateInformationResult>
    {
        #region DataMembers

        /// <summary>
        /// Identifier and Version are both strings, matching GetTemplateCatalog rather than
        /// IsTemplateIdentifierValid's typed Version.
        /// </summary>
        private string _identifier;
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                return _identifier;
            }
            set
            {
                _identifier = value;
            }
        }

        private string _version;
        [DataMember(Name = "Version")]
        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        /// <summary>
        /// This switch and SkipLocationLoad default to false, so a sender that sets neither sends
        /// both as false. Skipping requires setting them to true explicitly.
        /// </summary>
        private bool _skipversionload;
        [DataMember(Name = "SkipVersionLoad")]
        public bool SkipVersionLoad
        {
            get
            {
                return _skipversionload;
            }
            set
            {
                _skipversionload = value;
            }
        }

        private bool _skiplocationload;
        [DataMember(Name = "SkipLocationLoad")]
        public bool SkipLocationLoad
        {
            get
            {
                return _skiplocationload;
            }
            set
            {
                _skiplocationload = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetSaveVersionOptions", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSaveVersionOptions : Query<SaveTemplateInformationResult>
    {

    }

    [DataContract(Name = "ValidateSupportedBaseTemplate", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class ValidateSupportedBaseTemplate : Query<IEnumerable<bool>>
    {
        #region DataMembers

        /// <summary>
        /// Templates is an array rather than a list. A null array serializes as nil and an empty
        /// one as an empty element, which a receiver sees as distinct cases.
        /// </summary>
        private BaseTemplate[] _templates;
        [DataMember(Name = "Templates")]
        public BaseTemplate[] Templates
        {
            get
            {
                return _templates;
            }
            set
            {
                _templates = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "Copy", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class Copy : Query<string>
    {
        #region DataMembers

        private Entity _aggregate;
        [DataMember(Name = "Aggregate")]
        public Entity Aggregate
        {
            get
            {
                return _aggregate;
            }
            set
            {
                _aggregate = value;
            }
        }

        /// <summary>
        /// Like the other catalogs, this member travels as an XML subtree rather than as text.
        /// </summary>
        private XElement _graphicalcatalog;
        [DataMember(Name = "GraphicalCatalog")]
        public XElement GraphicalCatalog
        {
            get
            {
                return _graphicalcatalog;
            }
            set
            {
                _graphicalcatalog = value;
            }
        }

        /// <summary>
        /// The elements are typed object, so each runtime type added here must be resolvable by the
        /// serializer, as with the other object lists in this file.
        /// </summary>
        private List<object> _alltargets;
        [DataMember(Name = "AllTargets")]
        public List<object> AllTargets
        {
            get
            {
                return _alltargets;
            }
            set
            {
                _alltargets = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "GetCommandInfoState", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetCommandInfoState : Query<List<bool>>
    {
        #region DataMembers

        /// <summary>
        /// This query sends a list of CommandInfo and is declared with List&lt;bool&gt;. A null
        /// list and an empty list serialize differently.
        /// </summary>
        private List<CommandInfo> _commandinfos;
        [DataMember(Name = "CommandInfos")]
        public List<CommandInfo> CommandInfos
        {
            get
            {
                return _commandinfos;
            }
            set
            {
                _commandinfos = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// This query has no members, so the request is identified by its contract name alone.
    /// </summary>
    [DataContract(Name = "GetRoot", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetRoot : Query<Root>
    {

    }
}
