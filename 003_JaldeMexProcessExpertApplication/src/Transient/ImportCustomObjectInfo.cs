/*
 * Declares serializable data records that nest into a tree. AppImportableObjectInfo holds folder,
 * instance and workspace lists. FolderInfo nests through SubfolderInfo and carries its own
 * ApplicationInstanceInfo list, and AssetWorkspaceInfo carries WorkspaceInstanceInfo entries.
 * ConflictInfo entries gather in ImportConflictObjectInfo, which, like ImportInfo, builds on
 * ImportableObjectInfo; FailedPasteItemsInfo, ResolvedInfo and CreateInstanceItem stand apart.
 * Every property is a plain get and set with no validation, and every list starts null. Each
 * DataMember name fixes the wire name, so renaming a property keeps serialized data compatible,
 * while changing a Name string does not.
 */
namespace JaldeMex.ProcessExpert.Application.Transient {
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Templatization;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    #region ApplicationCustomObjectInfo

    /// <summary>
    /// Groups WorkspaceInstanceInfo entries under one identifier with an Action string and a
    /// separate IsValidAction flag. Nothing derives the flag from the action, so callers must set
    /// both.
    /// </summary>
    [DataContract(Name = "AssetWorkspaceInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AssetWorkspaceInfo {

        private string _identifier;
        private bool _isvalidaction;
        private string _action;
        /// <summary>
        /// Null until assigned, and also null after deserialization when InstanceRecords is absent,
        /// because DataContractSerializer does not run constructors.
        /// </summary>
        private List<WorkspaceInstanceInfo> _instancerecords;

        [DataMember(Name = "Identifier")]
        public string Identifier {
            get {
                return _identifier;
            }
            set {
                _identifier = value;
            }
        }

        [DataMember(Name = "IsValidAction")]
        public bool IsValidAction {
            get {
                return _isvalidaction;
            }
            set {
                _isvalidaction = value;
            }
        }

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        [DataMember(Name = "InstanceRecords")]
        public List<WorkspaceInstanceInfo> InstanceRecords {
            get {
                return _instancerecords;
            }
            set {
                _instancerecords = value;
            }
        }

    }

    /// <summary>
    /// One entry of AssetWorkspaceInfo.InstanceRecords; every field is a string, so Position has no
    /// numeric type and no format or range is enforced here.
    /// </summary>
    [DataContract(Name = "WorkspaceInstanceInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class WorkspaceInstanceInfo {

        /// <summary>
        /// WorkspaceIdentifier is stored apart from the owning AssetWorkspaceInfo.Identifier, and
        /// nothing here keeps the two equal.
        /// </summary>
        private string _workspaceidentifier;
        private string _templateidentifier;
        private string _position;
        private string _action;
        private string _instancename;
        /// <summary>
        /// InstanceName and InstanceLocation are free strings with no check for null, empty or
        /// format.
        /// </summary>
        private string _instancelocation;

        [DataMember(Name = "WorkspaceIdentifier")]
        public string WorkspaceIdentifier {
            get {
                return _workspaceidentifier;
            }
            set {
                _workspaceidentifier = value;
            }
        }

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier {
            get {
                return _templateidentifier;
            }
            set {
                _templateidentifier = value;
            }
        }

        [DataMember(Name = "Position")]
        public string Position {
            get {
                return _position;
            }
            set {
                _position = value;
            }
        }

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        [DataMember(Name = "InstanceName")]
        public string InstanceName {
            get {
                return _instancename;
            }
            set {
                _instancename = value;
            }
        }

        [DataMember(Name = "InstanceLocation")]
        public string InstanceLocation {
            get {
                return _instancelocation;
            }
            set {
                _instancelocation = value;
            }
        }

    }

    #endregion

    #region Application

    /// <summary>
    /// Describes one instance row, used both in AppImportableObjectInfo.InstanceRecords and inside
    /// FolderInfo.InstanceRecords. It carries template data twice, as TemplateIdentifier and
    /// TemplateVersion strings and as a Template object, and nothing keeps them consistent.
    /// </summary>
    [DataContract(Name = "ApplicationInstanceInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ApplicationInstanceInfo {
        /// <summary>
        /// Identifier and TemplateIdentifier are independent strings; duplicates across records are
        /// not detected here.
        /// </summary>
        private string _identifier;
        private string _templateidentifier;
        private string _templateversion;
        private string _action;
        /// <summary>
        /// IsValidAction is a separate flag, not computed from Action.
        /// </summary>
        private bool _isvalidaction;
        private string _description;
        private string _location;
        /// <summary>
        /// IsSelected defaults to false, so a record is marked selected only when the flag is set
        /// explicitly.
        /// </summary>
        private bool _isselected;
        /// <summary>
        /// Defaults to Guid.Empty when never set or missing from the data; nothing here generates a
        /// value, so distinct records can share the empty Guid.
        /// </summary>
        private System.Guid _uniqueid;
        /// <summary>
        /// May be null independently of TemplateIdentifier.
        /// </summary>
        private Template _template;
        private bool _isrowitemnotmatching;
        /// <summary>
        /// Accepts any int, including negative values; it defaults to 0 and is not tied to any list
        /// length here.
        /// </summary>
        private int _rowitemcount;
        /// <summary>
        /// The two parent-folder flags have no rule between them, so both may be true or both false
        /// at once.
        /// </summary>
        private bool _parentfoldernotexists;
        private bool _parentfoldernotexistsinsystem;
        /// <summary>
        /// TemplateState is a free string; no set of allowed values is enforced.
        /// </summary>
        private string _templatestate;

        [DataMember(Name = "Identifier")]
        public string Identifier {
            get {
                return _identifier;
            }
            set {
                _identifier = value;
            }
        }

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier {
            get {
                return _templateidentifier;
            }
            set {
                _templateidentifier = value;
            }
        }

        [DataMember(Name = "TemplateVersion")]
        public string TemplateVersion {
            get {
                return _templateversion;
            }
            set {
                _templateversion = value;
            }
        }

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        [DataMember(Name = "IsValidAction")]
        public bool IsValidAction {
            get {
                return _isvalidaction;
            }
            set {
                _isvalidaction = value;
            }
        }

        [DataMember(Name = "Description")]
        public string Description {
            get {
                return _description;
            }
            set {
                _description = value;
            }
        }

        [DataMember(Name = "Location")]
        public string Location {
            get {
                return _location;
            }
            set {
                _location = value;
            }
        }

        [DataMember(Name = "IsSelected")]
        public bool IsSelected {
            get {
                return _isselected;
            }
            set {
                _isselected = value;
            }
        }

        [DataMember(Name = "UniqueId")]
        public System.Guid UniqueId {
            get {
                return _uniqueid;
            }
            set {
                _uniqueid = value;
            }
        }

        [DataMember(Name = "Template")]
        public Template Template {
            get {
                return _template;
            }
            set {
                _template = value;
            }
        }

        [DataMember(Name = "IsRowItemNotMatching")]
        public bool IsRowItemNotMatching {
            get {
                return _isrowitemnotmatching;
            }
            set {
                _isrowitemnotmatching = value;
            }
        }

        [DataMember(Name = "RowItemCount")]
        public int RowItemCount {
            get {
                return _rowitemcount;
            }
            set {
                _rowitemcount = value;
            }
        }

        [DataMember(Name = "ParentFolderNotExists")]
        public bool ParentFolderNotExists {
            get {
                return _parentfoldernotexists;
            }
            set {
                _parentfoldernotexists = value;
            }
        }

        [DataMember(Name = "ParentFolderNotExistsInSystem")]
        public bool ParentFolderNotExistsInSystem {
            get {
                return _parentfoldernotexistsinsystem;
            }
            set {
                _parentfoldernotexistsinsystem = value;
            }
        }

        [DataMember(Name = "TemplateState")]
        public string TemplateState {
            get {
                return _templatestate;
            }
            set {
                _templatestate = value;
            }
        }

    }

    #endregion

    #region Application License Details

    /// <summary>
    /// Pairs a system name with an instance count; the count accepts any int, negative values
    /// included, and defaults to 0.
    /// </summary>
    [DataContract(Name = "SystemInstanceCountDetails", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class SystemInstanceCountDetails {
        private string _systemname;
        private int _instancecount;

        [DataMember(Name = "SystemName")]
        public string SystemName {
            get {
                return _systemname;
            }
            set {
                _systemname = value;
            }
        }

        [DataMember(Name = "InstanceCount")]
        public int InstanceCount {
            get {
                return _instancecount;
            }
            set {
                _instancecount = value;
            }
        }

    }

    /// <summary>
    /// Holds a current and a maximum instance count as plain ints. Nothing checks that the current
    /// count stays at or below the maximum, so a current count of 12 with a maximum of 10 is stored
    /// as given.
    /// </summary>
    [DataContract(Name = "AppLicenseDetails", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AppLicenseDetails {
        private int _currentinstancecount;
        private int _maximuminstancecount;

        [DataMember(Name = "CurrentInstanceCount")]
        public int CurrentInstanceCount {
            get {
                return _currentinstancecount;
            }
            set {
                _currentinstancecount = value;
            }
        }

        [DataMember(Name = "MaximumInstanceCount")]
        public int MaximumInstanceCount {
            get {
                return _maximuminstancecount;
            }
            set {
                _maximuminstancecount = value;
            }
        }

    }

    #endregion

    #region Folder

    /// <summary>
    /// Nests recursively through SubfolderInfo, each level carrying its own ApplicationInstanceInfo
    /// list, so a tree of any depth serializes as nested lists. A folder that contains itself forms
    /// a cycle, which DataContractSerializer refuses unless object references are preserved.
    /// </summary>
    [DataContract(Name = "FolderInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class FolderInfo {
        /// <summary>
        /// Identifier is not checked for uniqueness among sibling folders or across the tree.
        /// </summary>
        private string _identifier;
        private string _action;
        private bool _isvalidaction;
        private string _description;
        private string _location;
        /// <summary>
        /// A leaf folder may hold null or an empty list here, so code that walks the tree must
        /// handle both.
        /// </summary>
        private List<FolderInfo> _subfolderinfo;
        private List<ApplicationInstanceInfo> _instancerecords;
        /// <summary>
        /// Set independently of IsValidAction; nothing here derives one from the other.
        /// </summary>
        private Validity _foldervalidity;
        /// <summary>
        /// These three flags and the row count repeat the fields of ApplicationInstanceInfo under
        /// the same wire names, and each class keeps its own copy.
        /// </summary>
        private bool _isrowitemnotmatching;
        private int _rowitemcount;
        private bool _parentfoldernotexists;
        private bool _parentfoldernotexistsinsystem;

        [DataMember(Name = "Identifier")]
        public string Identifier {
            get {
                return _identifier;
            }
            set {
                _identifier = value;
            }
        }

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        [DataMember(Name = "IsValidAction")]
        public bool IsValidAction {
            get {
                return _isvalidaction;
            }
            set {
                _isvalidaction = value;
            }
        }

        [DataMember(Name = "Description")]
        public string Description {
            get {
                return _description;
            }
            set {
                _description = value;
            }
        }

        [DataMember(Name = "Location")]
        public string Location {
            get {
                return _location;
            }
            set {
                _location = value;
            }
        }

        [DataMember(Name = "SubfolderInfo")]
        public List<FolderInfo> SubfolderInfo {
            get {
                return _subfolderinfo;
            }
            set {
                _subfolderinfo = value;
            }
        }

        [DataMember(Name = "InstanceRecords")]
        public List<ApplicationInstanceInfo> InstanceRecords {
            get {
                return _instancerecords;
            }
            set {
                _instancerecords = value;
            }
        }

        [DataMember(Name = "FolderValidity")]
        public Validity FolderValidity {
            get {
                return _foldervalidity;
            }
            set {
                _foldervalidity = value;
            }
        }

        [DataMember(Name = "IsRowItemNotMatching")]
        public bool IsRowItemNotMatching {
            get {
                return _isrowitemnotmatching;
            }
            set {
                _isrowitemnotmatching = value;
            }
        }

        [DataMember(Name = "RowItemCount")]
        public int RowItemCount {
            get {
                return _rowitemcount;
            }
            set {
                _rowitemcount = value;
            }
        }

        [DataMember(Name = "ParentFolderNotExists")]
        public bool ParentFolderNotExists {
            get {
                return _parentfoldernotexists;
            }
            set {
                _parentfoldernotexists = value;
            }
        }

        [DataMember(Name = "ParentFolderNotExistsInSystem")]
        public bool ParentFolderNotExistsInSystem {
            get {
                return _parentfoldernotexistsinsystem;
            }
            set {
                _parentfoldernotexistsinsystem = value;
            }
        }

    }

    #endregion

    #region AppImportableObjectInfo

    /// <summary>
    /// Folders, loose instances and workspaces sit in three separate lists, so an instance can
    /// appear here or inside a FolderInfo, and nothing stops the same one appearing in both.
    /// </summary>
    [DataContract(Name = "AppImportableObjectInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class AppImportableObjectInfo {
        /// <summary>
        /// IsRelativePath is stored separately from ActualFilepath; nothing here inspects the path
        /// to set the flag.
        /// </summary>
        private bool _isrelativepath;
        private string _actualfilepath;
        /// <summary>
        /// Deeper folders are reachable only through each entry's SubfolderInfo, so code that
        /// counts every folder must recurse.
        /// </summary>
        private List<FolderInfo> _folderrecords;
        private List<ApplicationInstanceInfo> _instancerecords;
        private List<AssetWorkspaceInfo> _workspacerecords;
        /// <summary>
        /// ErrorString is stored alongside the record lists; setting it does not clear or change
        /// them.
        /// </summary>
        private string _errorstring;

        [DataMember(Name = "IsRelativePath")]
        public bool IsRelativePath {
            get {
                return _isrelativepath;
            }
            set {
                _isrelativepath = value;
            }
        }

        [DataMember(Name = "ActualFilepath")]
        public string ActualFilepath {
            get {
                return _actualfilepath;
            }
            set {
                _actualfilepath = value;
            }
        }

        [DataMember(Name = "FolderRecords")]
        public List<FolderInfo> FolderRecords {
            get {
                return _folderrecords;
            }
            set {
                _folderrecords = value;
            }
        }

        [DataMember(Name = "InstanceRecords")]
        public List<ApplicationInstanceInfo> InstanceRecords {
            get {
                return _instancerecords;
            }
            set {
                _instancerecords = value;
            }
        }

        [DataMember(Name = "WorkSpaceRecords")]
        public List<AssetWorkspaceInfo> WorkSpaceRecords {
            get {
                return _workspacerecords;
            }
            set {
                _workspacerecords = value;
            }
        }

        [DataMember(Name = "ErrorString")]
        public string ErrorString {
            get {
                return _errorstring;
            }
            set {
                _errorstring = value;
            }
        }

    }

    #endregion

    #region ConflictObjectInfo

    /// <summary>
    /// Pairs an old identifier and name with a new identifier and name, plus an action string.
    /// Template here is a plain string, unlike the Template object in ApplicationInstanceInfo.
    /// </summary>
    [DataContract(Name = "ConflictInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ConflictInfo {
        /// <summary>
        /// All six fields are strings that default to null; old and new values are never compared
        /// here.
        /// </summary>
        private string _oldinstanceidentifier;
        private string _oldinstancename;
        private string _newinstanceidentifier;
        private string _newinstancename;
        private string _template;
        private string _action;

        [DataMember(Name = "OldInstanceIdentifier")]
        public string OldInstanceIdentifier {
            get {
                return _oldinstanceidentifier;
            }
            set {
                _oldinstanceidentifier = value;
            }
        }

        [DataMember(Name = "OldInstanceName")]
        public string OldInstanceName {
            get {
                return _oldinstancename;
            }
            set {
                _oldinstancename = value;
            }
        }

        [DataMember(Name = "NewInstanceIdentifier")]
        public string NewInstanceIdentifier {
            get {
                return _newinstanceidentifier;
            }
            set {
                _newinstanceidentifier = value;
            }
        }

        [DataMember(Name = "NewInstanceName")]
        public string NewInstanceName {
            get {
                return _newinstancename;
            }
            set {
                _newinstancename = value;
            }
        }

        [DataMember(Name = "Template")]
        public string Template {
            get {
                return _template;
            }
            set {
                _template = value;
            }
        }

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

    }

    /// <summary>
    /// Adds a list of ConflictInfo entries to ImportableObjectInfo.
    /// </summary>
    [DataContract(Name = "ImportConflictObjectInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ImportConflictObjectInfo : ImportableObjectInfo {
        /// <summary>
        /// Null until assigned; duplicate and null entries are kept as given.
        /// </summary>
        private List<ConflictInfo> _conflictinstancerecords;

        [DataMember(Name = "ConflictInstanceRecords")]
        public List<ConflictInfo> ConflictInstanceRecords {
            get {
                return _conflictinstancerecords;
            }
            set {
                _conflictinstancerecords = value;
            }
        }
    }

    #endregion

    #region ImportActionInfo

    /// <summary>
    /// Adds an ActualFilepath member to ImportableObjectInfo. It is a separate type from
    /// AppImportableObjectInfo, which has its own ActualFilepath under the same wire name.
    /// </summary>
    [DataContract(Name = "ImportInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ImportInfo : ImportableObjectInfo {
        private string _actualfilepath;

        [DataMember(Name = "ActualFilepath")]
        public string ActualFilepath {
            get {
                return _actualfilepath;
            }
            set {
                _actualfilepath = value;
            }
        }
    }

    #endregion

    #region FailedPasteItemsInfo

    /// <summary>
    /// Extends Core.ResultSummary with a list of CopyPasteDataItem entries.
    /// </summary>
    [DataContract(Name = "FailedPasteItemsInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class FailedPasteItemsInfo : JaldeMex.ProcessExpert.Core.ResultSummary {
        /// <summary>
        /// Null until assigned, so readers must tell a null list apart from an empty one.
        /// </summary>
        private List<CopyPasteDataItem> _failedpasteitems;

        [DataMember(Name = "FailedPasteItems")]
        public List<CopyPasteDataItem> FailedPasteItems {
            get {
                return _failedpasteitems;
            }
            set {
                _failedpasteitems = value;
            }
        }

    }

    #endregion

    /// <summary>
    /// Holds an action string and a new instance name; nothing here requires the name to be set for
    /// any particular action.
    /// </summary>
    [DataContract(Name = "ResolvedInfo", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class ResolvedInfo {

        private string _action;
        private string _newinstancename;

        [DataMember(Name = "Action")]
        public string Action {
            get {
                return _action;
            }
            set {
                _action = value;
            }
        }

        [DataMember(Name = "NewInstanceName")]
        public string NewInstanceName {
            get {
                return _newinstancename;
            }
            set {
                _newinstancename = value;
            }
        }
    }

    /// <summary>
    /// Carries template and instance identifiers, a template version, an AdditionalInfo string and
    /// a target Folder object, all plain values that default to null.
    /// </summary>
    [DataContract(Name = "CreateInstanceItem", Namespace = "JaldeMex.ProcessExpert.Application.Transient")]
    public class CreateInstanceItem {
        /// <summary>
        /// TemplateIdentifier and InstanceIdentifier are independent, and nothing here checks one
        /// against the other.
        /// </summary>
        private string _templateidentifier;
        private string _instanceidentifier;
        private string _templateversion;
        private string _additionalinfo;
        /// <summary>
        /// Folder is written with its full namespace, which the file's using directives do not
        /// import.
        /// </summary>
        private JaldeMex.ProcessExpert.Instantiation.Folder _targetfolder;



        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier {
            get {
                return _templateidentifier;
            }
            set {
                _templateidentifier = value;
            }
        }



        [DataMember(Name = "InstanceIdentifier")]
        public string InstanceIdentifier {
            get {
                return _instanceidentifier;
            }
            set {
                _instanceidentifier = value;
            }
        }



        [DataMember(Name = "TemplateVersion")]
        public string TemplateVersion {
            get {
                return _templateversion;
            }
            set {
                _templateversion = value;
            }
        }



        /// <summary>
        /// AdditionalInfo is a free-form string; no format is parsed or checked here.
        /// </summary>
        [DataMember(Name = "AdditionalInfo")]
        public string AdditionalInfo {
            get {
                return _additionalinfo;
            }
            set {
                _additionalinfo = value;
            }
        }

        [DataMember(Name = "TargetFolder")]
        public JaldeMex.ProcessExpert.Instantiation.Folder TargetFolder {
            get {
                return _targetfolder;
            }
            set {
                _targetfolder = value;
            }
        }
    }
}
