/*
 * Declares the serializable data contracts of the instantiation layer: entity classes that raise
 * PropertyChanged on change and can refresh themselves from another object of the same type, plus
 * plain rule and result records. In the entity classes, Reload always calls the base first, then
 * copies scalar values through internal setters, which notify only when a value really changes.
 * References to other objects are re-pointed by key through UpdateOneToOneRelationship, which
 * matches relationship names without regard to case and hands names it does not know to the base
 * class. The rule types form a tree: a BaseRule holds ElementRules, each holding a list of
 * AbstractRule items, of which ParameterRule and RuleList are the subclasses shown. The Transient
 * namespace holds records returned by import, template replacement and auto-generation operations:
 * lists of long keys plus counters and text summaries, all with public setters and no
 * notification.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation
{
    #region - LocalData -
    /// <summary>
    /// Each override forwards straight to LocalContent, so the class adds nothing to its base's
    /// behaviour beyond its own data contract name and namespace in the serialized form.
    /// </summary>
    [DataContract(Name = "LocalData", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class LocalData : LocalContent
    {
        #region - Public methods -
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(Object newValue)
        {
            base.Reload(newValue);
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region - InstanceData -
    /// <summary>
    /// As with LocalData, every override forwards unchanged to Entity; the class exists as its own
    /// contract type under the instantiation namespace.
    /// </summary>
    [DataContract(Name = "InstanceData", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceData : Entity
    {
        #region - Public methods -
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        public override void Reload(Object newValue)
        {
            base.Reload(newValue);
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region - InstanceInterface -
    /// <summary>
    /// An InstanceMember carrying an alias, an enabled flag, an orientation, template identity, a
    /// role and one reference to a Port. All setters are internal, so code outside the assembly can
    /// read these values, while changes come from Reload, UpdateOneToOneRelationship or other
    /// in-assembly code.
    /// </summary>
    [DataContract(Name = "InstanceInterface", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceInterface : InstanceMember, IIdentifiable
    {
        #region - Private data -
        /// <summary>
        /// The backing fields carry no DataMember attribute; the attributes on the properties
        /// serialize them instead, so DataContractSerializer fills them through the internal
        /// setters during deserialization.
        /// </summary>
        private string _alias;
        private bool _isenabled;
        private OrientationType _orientation;
        private string _templateidentifier;
        private string _templateversion;
        private RoleType _role;

        /// <summary>
        /// The port is kept as a Reference&lt;Port&gt; that is serialized directly under "Port",
        /// while the Port property below is not serialized and only reads through this field.
        /// Nothing in this class creates the Reference, so it stays null until deserialization or
        /// other code assigns it.
        /// </summary>
        [DataMember(Name = "Port")]
        private Reference<Port> _port;
        #endregion

        #region - Public properties -
        [DataMember(Name = "Alias")]
        public string Alias
        {
            get
            {
                return _alias;
            }
            internal set
            {
                // For strings, != compares contents, so assigning an equal string raises nothing:
                // changing "A" to "B" notifies "Alias", while "A" to "A" stays silent.
                if (_alias != value)
                {
                    _alias = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Alias"));
                }
            }
        }

        [DataMember(Name = "IsEnabled")]
        public bool IsEnabled
        {
            get
            {
                return _isenabled;
            }
            internal set
            {
                if (_isenabled != value)
                {
                    _isenabled = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsEnabled"));
                }
            }
        }

        [DataMember(Name = "Orientation")]
        public OrientationType Orientation
        {
            get
            {
                return _orientation;
            }
            internal set
            {
                if (_orientation != value)
                {
                    _orientation = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Orientation"));
                }
            }
        }

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier
        {
            get
            {
                return _templateidentifier;
            }
            // Unlike Alias, IsEnabled and Orientation, this setter and those of TemplateVersion
            // and Role assign without comparing and raise no PropertyChanged. Listeners are
            // therefore not told when Reload changes the template identity or the role.
            internal set
            {
                _templateidentifier = value;
            }
        }

        [DataMember(Name = "TemplateVersion")]
        public string TemplateVersion
        {
            get
            {
                return _templateversion;
            }
            internal set
            {
                _templateversion = value;
            }
        }

        [DataMember(Name = "Role")]
        public RoleType Role
        {
            get
            {
                return _role;
            }
            internal set
            {
                _role = value;
            }
        }

        /// <summary>
        /// Read-only view of the port reference. It returns the referenced Port when the Reference
        /// exists and null otherwise. Changing which port is referenced goes through
        /// UpdateOneToOneRelationship("Port", key).
        /// </summary>
        public Port Port
        {
            get 
            {
                if (_port != null)
                {
                    return _port.Value;
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region - Public methods -
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <summary>
        /// Refreshes this object from another InstanceInterface. The base is reloaded first, then
        /// each value passes through its setter, so only real changes notify. A newValue of any
        /// other type, or null, fails the cast and leaves this class's own fields as they were
        /// after the base call.
        /// </summary>
        public override void Reload(Object newValue)
        {
            base.Reload(newValue);
            InstanceInterface insteface = newValue as InstanceInterface;
            if (insteface != null)
            {
                Alias = insteface.Alias;
                IsEnabled = insteface.IsEnabled;
                Orientation = insteface.Orientation;

                // The port is re-pointed by key, not by copying the other object's Reference, so
                // this object keeps its own Reference instance and notifies only when the key
                // changes. The source's _port is read without a null check, so the source has to
                // carry a port reference.
                UpdateOneToOneRelationship("Port", insteface._port.Key);

                TemplateIdentifier = insteface.TemplateIdentifier;
                TemplateVersion = insteface.TemplateVersion;
                Role = insteface.Role;
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// Handles the "Port" relationship itself and passes every other name to the base. Matching
        /// ignores case, and the event carries the name as the caller spelled it: ("port", 7)
        /// raises PropertyChanged("port"), not "Port". The early return keeps the base from also
        /// processing the port relationship.
        /// </summary>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            if (string.Compare(relationship, "Port", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The bool from Update decides whether to notify, so re-pointing to the key
                // already held raises no event. The method relies on _port already being assigned.
                if (_port.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }

                return;
            }

            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region - InstanceParameter -
    /// <summary>
    /// An InstanceMember describing one parameter: alias, category, default value, allowed
    /// enumerations, expression, canonical type, current value and format. Every setter is internal
    /// and raises PropertyChanged with the property's name only when the stored value changes.
    /// </summary>
    [DataContract(Name = "InstanceParameter", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceParameter : InstanceMember, IIdentifiable
    {
        #region - Private data -
        private string _alias;
        private string _category;
        private string _defaultvalue;
        private List<Enumeration> _enumerations;
        private string _expression;
        private CanonicalType _type;
        private string _value;
        private string _format;
        #endregion

        #region - Public properties -
        [DataMember(Name = "Alias")]
        public string Alias
        {
            get
            {
                return _alias;
            }
            internal set
            {
                if (_alias != value)
                {
                    _alias = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Alias"));
                }
            }
        }

        [DataMember(Name = "Category")]
        public string Category
        {
            get
            {
                return _category;
            }
            internal set
            {
                if (_category != value)
                {
                    _category = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Category"));
                }
            }
        }

        [DataMember(Name = "DefaultValue")]
        public string DefaultValue
        {
            get
            {
                return _defaultvalue;
            }
            internal set
            {
                if (_defaultvalue != value)
                {
                    _defaultvalue = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DefaultValue"));
                }
            }
        }

        [DataMember(Name = "Enumerations")]
        public List<Enumeration> Enumerations
        {
            get
            {
                return _enumerations;
            }
            internal set
            {
                // The check compares references, not contents. Assigning a different list with the
                // same items still raises "Enumerations", and changing the current list in place
                // raises nothing.
                if (!ReferenceEquals(_enumerations, value))
                {
                    _enumerations = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Enumerations"));
                }
            }
        }

        [DataMember(Name = "Expression")]
        public string Expression
        {
            get
            {
                return _expression;
            }
            internal set
            {
                if (_expression != value)
                {
                    _expression = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Expression"));
                }
            }
        }

        [DataMember(Name = "Type")]
        public CanonicalType Type
        {
            get
            {
                return _type;
            }
            internal set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Type"));
                }
            }
        }

        [DataMember(Name = "Value")]
        public string Value
        {
            get
            {
                return _value;
            }
            internal set
            {
                if (_value != value)
                {
                    _value = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Value"));
                }
            }
        }

        [DataMember(Name = "Format")]
        public string Format
        {
            get
            {
                return _format;
            }
            internal set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Format"));
                }
            }
        }
        #endregion

        #region - Public methods -
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <summary>
        /// Follows the same order as InstanceInterface.Reload: base first, then every field through
        /// its setter. InstanceParameter has no reference fields, so no relationship is re-pointed
        /// here.
        /// </summary>
        public override void Reload(Object newValue)
        {
            base.Reload(newValue);
            InstanceParameter parameter = newValue as InstanceParameter;
            if (parameter != null)
            {
                Alias = parameter.Alias;
                Category = parameter.Category;
                DefaultValue = parameter.DefaultValue;
                // The enumerations are copied into this object's own list rather than adopting the
                // source's list, so the two objects do not share one list and anyone already
                // holding this list sees the new items. The list is created here when it is still
                // null.
                if (_enumerations == null)
                {
                    _enumerations = new List<Enumeration>();
                }
                // Clear and AddRange change the list in place and bypass the setter, so no
                // "Enumerations" notification is raised on reload. A source whose Enumerations is
                // null leaves this object with an empty list, not a null one.
                Enumerations.Clear();
                if (parameter.Enumerations != null)
                {
                    Enumerations.AddRange(parameter.Enumerations);
                }
                Expression = parameter.Expression;
                Type = parameter.Type;
                Value = parameter.Value;
                Format = parameter.Format;
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// No relationship name is handled at this level; every call goes to the base unchanged.
        /// </summary>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region - InterfaceLink -
    /// <summary>
    /// A BaseEntity linking an interface on one instance to an interface on another. It stores a
    /// binding type, a text full path for each end, and four references: source instance, source
    /// interface, destination instance and destination interface. Each reference is serialized
    /// under its own name, and each can only be changed through UpdateOneToOneRelationship.
    /// </summary>
    [DataContract(Name = "InterfaceLink", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InterfaceLink : BaseEntity, IIdentifiable
    {
        #region - Private data -
        private BindingType _interfacelinkbindingtype;
        private string _sourceinterfacefullpath;
        private string _destinationinterfacefullpath;

        [DataMember(Name = "SourceInstance")]
        private Reference<Instance> _sourceinstance;

        [DataMember(Name = "SourceInterface")]
        private Reference<InstanceInterface> _sourceinterface;

        [DataMember(Name = "DestinationInstance")]
        private Reference<Instance> _destinationinstance;

        [DataMember(Name = "DestinationInterface")]
        private Reference<InstanceInterface> _destinationinterface;
        #endregion

        #region - Public properties -
        [DataMember(Name = "InterfaceLinkBindingType")]
        public BindingType InterfaceLinkBindingType
        {
            get
            {
                return _interfacelinkbindingtype;
            }
            internal set
            {
                if (_interfacelinkbindingtype != value)
                {
                    _interfacelinkbindingtype = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("InterfaceLinkBindingType"));
                }
            }
        }

        /// <summary>
        /// The full path strings are stored separately from the interface references and are not
        /// derived from them here; Reload copies the paths and re-points the references as
        /// independent steps.
        /// </summary>
        [DataMember(Name = "SourceInterfaceFullPath")]
        public string SourceInterfaceFullPath
        {
            get
            {
                return _sourceinterfacefullpath;
            }
            internal set
            {
                if (_sourceinterfacefullpath != value)
                {
                    _sourceinterfacefullpath = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SourceInterfaceFullPath"));
                }
            }
        }

        [DataMember(Name = "DestinationInterfaceFullPath")]
        public string DestinationInterfaceFullPath
        {
            get
            {
                return _destinationinterfacefullpath;
            }
            internal set
            {
                if (_destinationinterfacefullpath != value)
                {
                    _destinationinterfacefullpath = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DestinationInterfaceFullPath"));
                }
            }
        }

        /// <summary>
        /// This getter and the three below return the referenced object, or null when the reference
        /// field itself is null. They have no setters and are not serialized, so the serialized
        /// reference fields are the only source of these values.
        /// </summary>
        public Instance SourceInstance
        {
            get
            {
                if (_sourceinstance != null)
                {
                    return _sourceinstance.Value;
                }
                return null;
            }
        }

        public InstanceInterface SourceInterface
        {
            get
            {
                if (_sourceinterface != null)
                {
                    return _sourceinterface.Value;
                }
                return null;
            }
        }

        public Instance DestinationInstance
        {
            get
            {
                if (_destinationinstance != null)
                {
                    return _destinationinstance.Value;
                }
                return null;
            }
        }

        public InstanceInterface DestinationInterface
        {
            get
            {
                if (_destinationinterface != null)
                {
                    return _destinationinterface.Value;
                }
                return null;
            }
        }
        #endregion

        #region - Public methods -
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }

        /// <summary>
        /// Copies the binding type and both paths through their setters. Each reference is
        /// re-pointed only when the source actually holds one, so a null reference on the source
        /// leaves this link's current end in place rather than clearing it. The source end is
        /// handled before the destination end: source instance, source interface, source path, then
        /// the same for the destination.
        /// </summary>
        public override void Reload(Object newValue)
        {
            base.Reload(newValue);
            InterfaceLink link = newValue as InterfaceLink;
            if (link != null)
            {
                InterfaceLinkBindingType = link.InterfaceLinkBindingType;

                if (link._sourceinstance != null)
                {
                    UpdateOneToOneRelationship("SourceInstance", link._sourceinstance.Key);
                }
                if (link._sourceinterface != null)
                {
                    UpdateOneToOneRelationship("SourceInterface", link._sourceinterface.Key);
                }
                SourceInterfaceFullPath = link.SourceInterfaceFullPath;

                if (link._destinationinstance != null)
                {
                    UpdateOneToOneRelationship("DestinationInstance", link._destinationinstance.Key);
                }
                if (link._destinationinterface != null)
                {
                    UpdateOneToOneRelationship("DestinationInterface", link._destinationinterface.Key);
                }
                DestinationInterfaceFullPath = link.DestinationInterfaceFullPath;
            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// Dispatches the four reference names without regard to case. Each branch re-points its
        /// own field, raises PropertyChanged with the caller's spelling only when Update reports a
        /// change, and returns. For example, ("destinationinterface", 42) updates
        /// _destinationinterface and, if the key was not already 42, raises "destinationinterface".
        /// </summary>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            if (string.Compare(relationship, "SourceInstance", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_sourceinstance.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }

                return;
            }
            else if (string.Compare(relationship, "SourceInterface", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_sourceinterface.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }

                return;
            }
            else if (string.Compare(relationship, "DestinationInstance", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_destinationinstance.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }

                return;
            }
            else if (string.Compare(relationship, "DestinationInterface", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_destinationinterface.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }

                return;
            }

            // Reached only when the name matches none of the four references handled above.
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
    #endregion

    #region - Instantiation Rules -
    /// <summary>
    /// Root of an instantiation rule tree: a Header string plus a list of ElementRule entries.
    /// Unlike the entity classes above, the rule classes have public setters, raise no change
    /// notifications and have no Reload. Their lists stay null until assigned.
    /// </summary>
    [DataContract(Name = "BaseRule", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class BaseRule
    {
        #region - Data -
        private string _header;

        private List<ElementRule> _elements;
        #endregion

        #region - Properties -
        [DataMember(Name = "Header")]
        public string Header
        {
            get { return _header; }
            set { _header = value; }
        }

        [DataMember(Name = "Elements")]
        public List<ElementRule> Elements
        {
            get { return _elements; }
            set { _elements = value; }
        }
        #endregion
    }
    #endregion

    #region - Element Rule -
    /// <summary>
    /// Pairs a Path with FeedData, a list typed as AbstractRule. In this code, ParameterRule and
    /// RuleList are the subclasses that can fill it.
    /// </summary>
    [DataContract(Name = "ElementRule", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class ElementRule
    {
        #region - Data -
        private string _path;

        private List<AbstractRule> _feeddata;

        #endregion

        #region - Properties -
        [DataMember(Name = "Path")]
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        [DataMember(Name = "FeedData")]
        public List<AbstractRule> FeedData
        {
            get { return _feeddata; }
            set { _feeddata = value; }
        }

        #endregion
    }
    #endregion

    #region - ParameterRule -
    /// <summary>
    /// An AbstractRule that names an Element and carries InvalidDetails text. The text is stored as
    /// given; nothing here checks or builds it.
    /// </summary>
    [DataContract(Name = "ParameterRule", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class ParameterRule : AbstractRule
    {
        #region - Data -
        private string _element;
        private string _invaliddetails;
        #endregion

        #region - Properties -
        [DataMember(Name = "Element")]
        public string Element
        {
            get { return _element; }
            set { _element = value; }
        }

        [DataMember(Name = "InvalidDetails")]
        public string InvalidDetails
        {
            get { return _invaliddetails; }
            set { _invaliddetails = value; }
        }
        #endregion
    }
    #endregion

    #region - Rule - 
    /// <summary>
    /// A flat record holding a name, a status string and two flags. IsConnected and IsValidCell
    /// default to false when not set or not present in the serialized data.
    /// </summary>
    [DataContract(Name = "Rule", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class Rule
    {
        #region - Data -
        private string _name;
        private string _status;
        private bool _isconnected;
        private bool _isvalidcell;
        #endregion
        #region - Properties -
        [DataMember(Name = "Name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        [DataMember(Name = "Status")]
        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }

        [DataMember(Name = "IsConnected")]
        public bool IsConnected
        {
            get { return _isconnected; }
            set { _isconnected = value; }
        }

        [DataMember(Name = "IsValidCell")]
        public bool IsValidCell
        {
            get { return _isvalidcell; }
            set { _isvalidcell = value; }
        }
        #endregion
    }
    #endregion

    #region - RuleList -
    /// <summary>
    /// An AbstractRule grouping Rule entries under an Element with an overall IsValid flag. IsValid
    /// is stored, not computed from Rules, so whoever fills Rules must also set it. A list holding
    /// one Rule with IsValidCell false does not change IsValid on its own.
    /// </summary>
    [DataContract(Name = "RuleList", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class RuleList : AbstractRule
    {
        #region - Data -
        private string _element;
        private bool _isvalid;
        private List<Rule> _rules;
        #endregion

        #region - Properties -
        [DataMember(Name = "Element")]
        public string Element
        {
            get { return _element; }
            set { _element = value; }
        }

        [DataMember(Name = "IsValid")]
        public bool IsValid
        {
            get { return _isvalid; }
            set { _isvalid = value; }
        }

        [DataMember(Name = "Rules")]
        public List<Rule> Rules
        {
            get { return _rules; }
            set { _rules = value; }
        }
        #endregion
    }
    #endregion


    #region - InstanceField - 
    /// <summary>
    /// The class name matches its contract name, TransientInstanceField. It is a flat record for
    /// one field: identifier, category, description, field kind, canonical data type and value,
    /// followed by details of the field's parent. The parent's path, struct type, template
    /// identifier, version and description, interface role and template type are all copied into
    /// each field, not referenced, so fields sharing one parent each repeat those strings.
    /// </summary>
    [DataContract(Name = "TransientInstanceField", Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class TransientInstanceField
    {
        #region - Data -
        private string _identifier;
        private string _category;
        private string _description;

        private FieldType _type;
        private CanonicalType _datatype;
        /// <summary>
        /// Value is held as a string whatever DataType says; nothing in this class converts or
        /// checks it against DataType.
        /// </summary>
        private string _value;

        private string _parentpath;
        private StructType _parenttype;

        private string _parenttemplateidentifier;
        private string _parenttemplateversion;
        private string _parenttemplatedescription;
        private string _parentinterfacerole;
        /// <summary>
        /// The parent's template type and interface role are strings here, while InstanceInterface
        /// holds its role as a RoleType, so moving a value between the two needs a conversion.
        /// </summary>
        private string _parenttemplatetype;
        #endregion

        #region - Properties -
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [DataMember(Name = "Category")]
        public string Category
        {
            get { return _category; }
            set { _category = value; }
        }

        [DataMember(Name = "Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [DataMember(Name = "Type")]
        public FieldType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        [DataMember(Name = "DataType")]
        public CanonicalType DataType
        {
            get { return _datatype; }
            set { _datatype = value; }
        }

        [DataMember(Name = "Value")]
        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        [DataMember(Name = "ParentPath")]
        public string ParentPath
        {
            get { return _parentpath; }
            set { _parentpath = value; }
        }

        [DataMember(Name = "ParentType")]
        public StructType ParentType
        {
            get { return _parenttype; }
            set { _parenttype = value; }
        }

        [DataMember(Name = "ParentTemplateIdentifier")]
        public string ParentTemplateIdentifier
        {
            get { return _parenttemplateidentifier; }
            set { _parenttemplateidentifier = value; }
        }

        [DataMember(Name = "ParentTemplateVersion")]
        public string ParentTemplateVersion
        {
            get { return _parenttemplateversion; }
            set { _parenttemplateversion = value; }
        }

        [DataMember(Name = "ParentTemplateDescription")]
        public string ParentTemplateDescription
        {
            get { return _parenttemplatedescription; }
            set { _parenttemplatedescription = value; }
        }

        [DataMember(Name = "ParentInterfaceRole")]
        public string ParentInterfaceRole
        {
            get { return _parentinterfacerole; }
            set { _parentinterfacerole = value; }
        }

        [DataMember(Name = "ParentTemplateType")]
        public string ParentTemplateType
        {
            get { return _parenttemplatetype; }
            set { _parenttemplatetype = value; }
        }
        
        #endregion
    }
    #endregion
}

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    #region - Instantiation.Transient Contracts -

    #region - AutoGenerateableCandidatesResult -
    /// <summary>
    /// Extends Result with two lists of long keys, AutoGenerateableCandidates and LinkedCandidates.
    /// Both stay null until assigned, so readers have to handle a missing list.
    /// </summary>
    [DataContract(Name = "AutoGenerateableCandidatesResult", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class AutoGenerateableCandidatesResult : Result
    {
        #region - Data -
        private List<long> _autogenerateablecandidates;
        private List<long> _linkedcandidates;
        #endregion

        #region - Properties -
        [DataMember(Name = "AutoGenerateableCandidates")]
        public List<long> AutoGenerateableCandidates
        {
            get { return _autogenerateablecandidates; }
            set { _autogenerateablecandidates = value; }
        }

        [DataMember(Name = "LinkedCandidates")]
        public List<long> LinkedCandidates
        {
            get { return _linkedcandidates; }
            set { _linkedcandidates = value; }
        }
        #endregion
    }
    #endregion

    #region -  ImportResult -
    /// <summary>
    /// Extends ResultSummary with lists of modified, deleted and linked item keys, and one
    /// ImportSummary each for folders, instances, links and the workspace. Any of these may be null
    /// when the producer leaves it unset.
    /// </summary>
    [DataContract(Name = "ImportResult", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ImportResult : ResultSummary
    {
        #region - Data -
        private List<long> _modifieditems;
        private List<long> _deleteditems;
        private List<long> _linkeditems;

        private ImportSummary _folderssummaryinfo;
        private ImportSummary _instancessummaryinfo;
        private ImportSummary _linkssummaryinfo;
        private ImportSummary _workspacesummaryinfo;
        #endregion

        #region - Properties -
        [DataMember(Name = "ModifiedItems")]
        public List<long> ModifiedItems
        {
            get { return _modifieditems; }
            set { _modifieditems = value; }
        }

        [DataMember(Name = "DeletedItems")]
        public List<long> DeletedItems
        {
            get { return _deleteditems; }
            set { _deleteditems = value; }
        }

        [DataMember(Name = "LinkedItems")]
        public List<long> LinkedItems
        {
            get { return _linkeditems; }
            set { _linkeditems = value; }
        }

        [DataMember(Name = "FoldersSummaryInfo")]
        public ImportSummary FoldersSummaryInfo
        {
            get { return _folderssummaryinfo; }
            set { _folderssummaryinfo = value; }
        }

        [DataMember(Name = "InstancesSummaryInfo")]
        public ImportSummary InstancesSummaryInfo
        {
            get { return _instancessummaryinfo; }
            set { _instancessummaryinfo = value; }
        }

        [DataMember(Name = "LinksSummaryInfo")]
        public ImportSummary LinksSummaryInfo
        {
            get { return _linkssummaryinfo; }
            set { _linkssummaryinfo = value; }
        }

        /// <summary>
        /// The field is _workspacesummaryinfo, and clients see the serialized name
        /// WorkSpaceSummaryInfo, which matches the property name.
        /// </summary>
        [DataMember(Name = "WorkSpaceSummaryInfo")]
        public ImportSummary WorkSpaceSummaryInfo
        {
            get { return _workspacesummaryinfo; }
            set { _workspacesummaryinfo = value; }
        }
        #endregion
    }
    #endregion

    #region -  ImportSummary -
    /// <summary>
    /// Six int counters for one category of an import. All default to 0, and nothing here ties them
    /// together, so a total such as 3 created + 2 updated + 1 failed = 6 has to be added up by the
    /// reader.
    /// </summary>
    [DataContract(Name = "ImportSummary", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ImportSummary
    {
        #region - Data -
        private int _created;
        private int _updated;
        private int _deleted;
        private int _skipped;
        private int _warnings;
        private int _failed;
        #endregion

        #region - Properties -
        [DataMember(Name = "Created")]
        public int Created
        {
            get { return _created; }
            set { _created = value; }
        }

        [DataMember(Name = "Updated")]
        public int Updated
        {
            get { return _updated; }
            set { _updated = value; }
        }

        [DataMember(Name = "Deleted")]
        public int Deleted
        {
            get { return _deleted; }
            set { _deleted = value; }
        }

        [DataMember(Name = "Skipped")]
        public int Skipped
        {
            get { return _skipped; }
            set { _skipped = value; }
        }

        [DataMember(Name = "Warnings")]
        public int Warnings
        {
            get { return _warnings; }
            set { _warnings = value; }
        }

        [DataMember(Name = "Failed")]
        public int Failed
        {
            get { return _failed; }
            set { _failed = value; }
        }
        #endregion
    }
    #endregion

    #region -  ReplaceTemplateResult -
    /// <summary>
    /// Extends Result with a list of ReplaceTemplateSummary entries and two lists of long keys for
    /// replaced and linked instances. None of the lists is created here.
    /// </summary>
    [DataContract(Name = "ReplaceTemplateResult", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ReplaceTemplateResult : Result
    {
        #region - Data -
        private List<ReplaceTemplateSummary> _replacetemplatesummaries;
        private List<long> _replacedinstances;
        private List<long> _linkedinstances;
        #endregion

        #region - Properties -
        [DataMember(Name = "ReplaceTemplateSummaries")]
        public List<ReplaceTemplateSummary> ReplaceTemplateSummaries
        {
            get { return _replacetemplatesummaries; }
            set { _replacetemplatesummaries = value; }
        }

        [DataMember(Name = "ReplacedInstances")]
        public List<long> ReplacedInstances
        {
            get { return _replacedinstances; }
            set { _replacedinstances = value; }
        }

        [DataMember(Name = "LinkedInstances")]
        public List<long> LinkedInstances
        {
            get { return _linkedinstances; }
            set { _linkedinstances = value; }
        }
        #endregion
    }
    #endregion

    #region -  ReplaceTemplateSummary -
    /// <summary>
    /// Pairs an item's full path with a free-text description; both are plain strings with public
    /// setters.
    /// </summary>
    [DataContract(Name = "ReplaceTemplateSummary", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ReplaceTemplateSummary
    {
        #region - Data -
        private string _fullpath;
        private string _description;
        #endregion

        #region - Properties -
        [DataMember(Name = "FullPath")]
        public string FullPath
        {
            get { return _fullpath; }
            set { _fullpath = value; }
        }

        [DataMember(Name = "Description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }
        #endregion
    }
    #endregion

    #region - UpdateReplaceTemplateItem -
    /// <summary>
    /// Describes one entity for a template update or replace: identifier, full path, numeric key,
    /// entity type and name as strings, the template identifier and version it uses now, and the
    /// latest template version. No comparison is made here. Because the versions are strings, an
    /// ordinal comparison would put "10" before "9", so the two cannot be ordered as plain text.
    /// </summary>
    [DataContract(Name = "UpdateReplaceTemplateItem", Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class UpdateReplaceTemplateItem
    {
        #region - Data -
        private string _identifier;
        private string _fullpath;
        private long _entitykey;
        private string _entitytype;
        private string _entityname;
        private string _templateidentifier;
        private string _templateversion;
        private string _latesttemplateversion;
        #endregion

        #region - Properties -
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get { return _identifier; }
            set { _identifier = value; }
        }

        [DataMember(Name = "FullPath")]
        public string FullPath
        {
            get { return _fullpath; }
            set { _fullpath = value; }
        }

        /// <summary>
        /// EntityKey is a long and defaults to 0 when it is not set or not present in the
        /// serialized data.
        /// </summary>
        [DataMember(Name = "EntityKey")]
        public long EntityKey
        {
            get { return _entitykey; }
            set { _entitykey = value; }
        }

        [DataMember(Name = "EntityType")]
        public string EntityType
        {
            get { return _entitytype; }
            set { _entitytype = value; }
        }

        [DataMember(Name = "EntityName")]
        public string EntityName
        {
            get { return _entityname; }
            set { _entityname = value; }
        }

        [DataMember(Name = "TemplateIdentifier")]
        public string TemplateIdentifier
        {
            get { return _templateidentifier; }
            set { _templateidentifier = value; }
        }

        [DataMember(Name = "TemplateVersion")]
        public string TemplateVersion
        {
            get { return _templateversion; }
            set { _templateversion = value; }
        }

        [DataMember(Name = "LatestTemplateVersion")]
        public string LatestTemplateVersion
        {
            get { return _latesttemplateversion; }
            set { _latesttemplateversion = value; }
        }
        #endregion
    }
    #endregion

    #endregion
}
