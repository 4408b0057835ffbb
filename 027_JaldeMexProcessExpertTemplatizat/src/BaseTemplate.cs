/*
 * Defines an abstract object model serialized as data contracts. A template owns collections of
 * changes, elements, bindings and rule tables. Elements (parameters, blocks, transforms, ports)
 * point back to their template. Members (pins, complexes, exposed port members) point to an owning
 * element and to a complex. Every class exposes private fields through public getters and internal
 * setters, most of which raise PropertyChanged only on a real change, and overrides four Entity
 * hooks. Reload, FlushEventsQueue and OnDelete each chain through base so every level handles its
 * own fields, and one-to-one links are matched by name at each level and otherwise passed down.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Templatization
{  
    /// <summary>
    /// The explicit Name and Namespace fix the serialized contract name apart from the CLR type
    /// name, and only members marked DataMember are serialized. This is the root of the hierarchy:
    /// it holds the metadata of one template revision plus four References collections that Element
    /// instances point back to.
    /// </summary>
    [DataContract(Name = "BaseTemplate", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class BaseTemplate : Entity, IIdentifiable
    {
        private Guid _signature;
        private string _identifier;
        private Version _version;
        private string _description;
        private StateType _state;
        private ProtectionType _protection;
        private bool _standard;
        private bool _valid;
        private string _icon;
        private string _author;
        private DateTime _datetime;
        private string _changedescription;
        private bool _isnew;
        private bool _ismodified;
        /// <summary>
        /// The four References fields must be non-null before FlushEventsQueue, Reload or OnDelete
        /// run, since each of those calls into them without a null check; Reload merges into these
        /// instances rather than replacing them.
        /// </summary>
        private References<Change> _changes;        
        private References<Element> _elements;
        private References<Binding> _bindings;
        private References<Table> _rules;

        [DataMember(Name = "Signature")]
        public virtual Guid Signature
        {
            get { return _signature; }
            // Unlike most setters here, this one has no equality check, so every assignment raises
            // PropertyChanged, including Reload copying an identical Guid.
            internal set
            {
                _signature = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Signature"));
            }
        }        
        [DataMember(Name = "Identifier")]
        public virtual String Identifier
        {
            get { return _identifier; }
            internal set
            {
                // String != compares contents, so assigning an equal string held in another
                // instance raises no event; only a different value, or a change to or from null,
                // is announced.
                if (_identifier != value)
                {
                    _identifier = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
                }
            }
        }
        [DataMember(Name = "Version")]
        public virtual Version Version
        {
            get { return _version; }
            internal set
            {
                if (_version != value)
                {
                    _version = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Version"));
                }
            }
        }

        [DataMember(Name = "Description")]
        public String Description
        {
            get { return _description; }
            internal set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
                }
            }
        }
        [DataMember(Name = "State")]
        public StateType State
        {
            get { return _state; }
            internal set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("State"));
                }
            }
        }
        [DataMember(Name = "Protection")]
        public ProtectionType Protection
        {
            get { return _protection; }
            internal set
            {
                if (_protection != value)
                {
                    _protection = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Protection"));
                }
            }
        } 
        [DataMember(Name = "Standard")]
        public Boolean Standard
        {
            get { return _standard; }
            internal set
            {
                if (_standard != value)
                {
                    _standard = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Standard"));
                }
            }
        }
        [DataMember(Name = "Valid")]
        public bool Valid
        {
            get { return _valid; }
            internal set
            {
                if (_valid != value)
                {
                    _valid = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Valid"));
                }
            }
        }
        [DataMember(Name = "Icon")]
        public string Icon
        {
            get { return _icon; }
            internal set
            {
                if (_icon != value)
                {
                    _icon = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Icon"));
                }
            }
        }
        [DataMember(Name = "Author")]
        public String Author
        {
            get { return _author; }
            internal set
            {
                if (_author != value)
                {
                    _author = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Author"));
                }
            }
        }
        [DataMember(Name = "DateTime")]
        public DateTime DateTime
        {
            get { return _datetime; }
            internal set
            {
                // Like Signature, DateTime notifies on every assignment with no equality check, so
                // each Reload of a template raises a DateTime change even when the timestamp is
                // the same.
                _datetime = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
            }
        }
        [DataMember(Name = "ChangeDescription")]
        public String ChangeDescription
        {
            get { return _changedescription; }
            internal set
            {
                if (_changedescription != value)
                {
                    _changedescription = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ChangeDescription"));
                }
            }
        }
        [DataMember(Name = "IsNew")]
        public Boolean IsNew
        {
            get { return _isnew; }
            internal set
            {
                if (_isnew != value)
                {
                    _isnew = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsNew"));
                }
            }
        }
        [DataMember(Name = "IsModified")]
        public Boolean IsModified
        {
            get { return _ismodified; }
            internal set
            {
                if (_ismodified != value)
                {
                    _ismodified = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsModified"));
                }
            }
        }
        /// <summary>
        /// Assigning through this setter swaps the whole References object; Reload does not do that
        /// but merges into the instance already held here, so the same collection object survives a
        /// reload.
        /// </summary>
        [DataMember(Name = "Changes")]
        public References<Change> Changes
        {
            get { return _changes; }
            internal set
            {
                if (_changes != value)
                {
                    _changes = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Changes"));
                }
            }
        }
        [DataMember(Name = "Elements")]
        public References<Element> Elements
        {
            get { return _elements; }
            internal set
            {
                if (_elements != value)
                {
                    _elements = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Elements"));
                }
            }
        }
        [DataMember(Name = "Bindings")]
        public References<Binding> Bindings
        {
            get { return _bindings; }
            internal set
            {
                if (_bindings != value)
                {
                    _bindings = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Bindings"));
                }
            }
        }
        [DataMember(Name = "Rules")]
        public References<Table> Rules
        {
            get { return _rules; }
            internal set
            {
                if (_rules != value)
                {
                    _rules = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Rules"));
                }
            }
        }

        /// <summary>
        /// Base events are flushed first, then each child collection in a fixed order: Changes,
        /// Elements, Bindings, Rules.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();

            Changes.FlushEventsQueue();
            Elements.FlushEventsQueue();
            Bindings.FlushEventsQueue();
            Rules.FlushEventsQueue();
        }
        /// <summary>
        /// base.Reload runs with the same argument before the type test, so a newValue that is not
        /// a BaseTemplate still passes through the base reload but leaves every field of this class
        /// unchanged.
        /// </summary>
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            BaseTemplate entity = newValue as BaseTemplate;

            if (entity != null)
            {
                // Scalars are copied through the setters, so only values that differ raise
                // PropertyChanged; Signature and DateTime are the exceptions and always raise.
                this.Signature = entity.Signature;
                this.Identifier = entity.Identifier;
                this.Version = entity.Version;
                this.Description = entity.Description;
                this.State = entity.State;
                this.Protection = entity.Protection;
                this.Standard = entity.Standard;
                this.Valid = entity.Valid;
                this.Icon = entity.Icon;
                this.Author = entity.Author;
                this.DateTime = entity.DateTime;
                this.ChangeDescription = entity.ChangeDescription;

                // Collections are merged with ApplyChanges into the existing References instances,
                // so the Changes, Elements, Bindings and Rules setters never run here and raise no
                // PropertyChanged of their own.
                this.Changes.ApplyChanges(entity.Changes);

                this.IsNew = entity.IsNew;
                this.IsModified = entity.IsModified;

                this.Elements.ApplyChanges(entity.Elements);
                this.Bindings.ApplyChanges(entity.Bindings);
                this.Rules.ApplyChanges(entity.Rules);
            }
        }
        /// <summary>
        /// Each collection's references are cleared before base.OnDelete runs, so the base delete
        /// step sees this template with its links already removed.
        /// </summary>
        public override void OnDelete()
        {            
            this.Changes.ClearReferences();
            this.Elements.ClearReferences();
            this.Bindings.ClearReferences();
            this.Rules.ClearReferences();

            base.OnDelete();
        }
        /// <summary>
        /// A template has no one-to-one relationship of its own, so every relationship name goes
        /// straight to the base handler.
        /// </summary>
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }        
    }

    /// <summary>
    /// A Member links to an owning Element through _owner and to a Complex through _complex; Pin,
    /// Complex and ExposedPortMember build on it, and a Complex can itself hold Members, giving a
    /// tree.
    /// </summary>
    [DataContract(Name = "Member", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Member : Entity, IIdentifiable
    {
        private String _identifier;
        private Boolean _ishidden;
        /// <summary>
        /// The DataMember attributes sit on the private reference fields, so the Reference objects
        /// are what gets serialized; the Owner and Complex properties carry no DataMember and are
        /// computed from them on each access.
        /// </summary>
        [DataMember(Name = "Owner")]
        private Reference<Element> _owner;
        [DataMember(Name = "Complex")]
        private Reference<Complex> _complex;

        [DataMember(Name = "Identifier")]
        public virtual String Identifier
        {
            get { return _identifier; }
            internal set
            {
                if (_identifier != value)
                {
                    _identifier = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
                }
            }
        }
        [DataMember(Name = "IsHidden")]
        public Boolean IsHidden
        {
            get { return _ishidden; }
            internal set
            {
                if (_ishidden != value)
                {
                    _ishidden = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsHidden"));
                }
            }
        }

        /// <summary>
        /// Returns null when the reference field is null; otherwise it returns whatever the
        /// Reference's Value yields for its current key.
        /// </summary>
        public Element Owner
        {
            get
            {
                if (_owner != null)
                    return _owner.Value;
                return null;
            }
        }
        public Complex Complex
        {
            get
            {
                if (_complex != null)
                    return _complex.Value;
                return null;
            }
        }

        /// <summary>
        /// Member owns no collections, so there is nothing to flush beyond the base queue.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            Member entity = newValue as Member;

            if (entity != null)
            {
                // This instance must hold non-null reference fields, because Update is called on
                // them directly; a null reference on the source has no key to copy.
                if (entity._owner != null)
                    UpdateOneToOneRelationship("Owner", entity._owner.Key);
                if (entity._complex != null)
                    UpdateOneToOneRelationship("Complex", entity._complex.Key);

                // Scalars are copied after the relationships and go through the setters, so equal
                // values raise no event.
                this.Identifier = entity.Identifier;
                this.IsHidden = entity.IsHidden;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        /// <summary>
        /// Names are matched ordinally ignoring case, and the event carries the caller's spelling:
        /// a call with "owner" updates _owner and raises PropertyChanged("owner"), not "Owner".
        /// Because the method is virtual, a call from Reload enters the most derived override and
        /// reaches this one through base calls.
        /// </summary>
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            if (String.Compare(relationship, "Owner", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // PropertyChanged is raised only when Update returns true; when it returns false,
                // no event is raised.
                if (_owner.Update(relatedObjectId))
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
            }
            else if (String.Compare(relationship, "Complex", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_complex.Update(relatedObjectId))
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
            }
            else
            {
                // Any name not claimed here, or by a subclass before it, falls through to the base
                // handler.
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
            }
        }
    }

    /// <summary>
    /// A Pin is a Member carrying a description, a canonical type and a direction, each announced
    /// on change, and it implements IBindable and ICachable.
    /// </summary>
    [DataContract(Name = "Pin", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Pin : Member, IIdentifiable, IBindable, ICachable
    {
        private String _description;
        private CanonicalType _type;
        private DirectionType _direction;        
       
        [DataMember(Name = "Description")]
        public String Description
        {
            get { return _description; }
            internal set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
                }
            }
        }
        [DataMember(Name = "Type")]
        public virtual CanonicalType Type
        {
            get { return _type; }
            internal set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Type"));
                }
            }
        }       
        [DataMember(Name = "Direction")]
        public virtual DirectionType Direction
        {
            get { return _direction; }
            internal set
            {
                if (_direction != value)
                {
                    _direction = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Direction"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        } 
        public override void Reload(object newValue)
        {
            // base.Reload runs first, so the base level and Member (relationships, identifier,
            // hidden flag) are updated before the three Pin fields below.
            base.Reload(newValue);

            Pin entity = newValue as Pin;

            if (entity != null)
            {
                this.Description = entity.Description;
                this.Type = entity.Type;
                this.Direction = entity.Direction;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }      
    }

    /// <summary>
    /// A Complex is a Member that holds further Members, so nesting is recursive: an entry in
    /// Members may itself be a Complex with its own Members.
    /// </summary>
    [DataContract(Name = "Complex", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Complex : Member, IIdentifiable
    {
        private Boolean _isexpanded;
        private References<Member> _members;

        [DataMember(Name = "IsExpanded")]
        public Boolean IsExpanded
        {
            get { return _isexpanded; }
            internal set
            {
                if (_isexpanded != value)
                {
                    _isexpanded = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsExpanded"));
                }
            }
        }
        [DataMember(Name = "Members")]
        public References<Member> Members
        {
            get { return _members; }
            internal set
            {
                if (_members != value)
                {
                    _members = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Members"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();

            // The Members collection is flushed after the base queue and must be non-null at this
            // point.
            this.Members.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            Complex entity = newValue as Complex;

            if (entity != null)
            {
                // Members are merged into the existing collection before IsExpanded is set, and
                // Member's relationship and scalar copying has already run via base.Reload.
                this.Members.ApplyChanges(entity.Members);

                this.IsExpanded = entity.IsExpanded;
            }
        }
        public override void OnDelete()
        {
            // The Members references are cleared first, then Member and the base run their delete
            // steps.
            this.Members.ClearReferences();

            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    /// <summary>
    /// Adds only a direction to Complex; members, expansion state and the owner and complex links
    /// all come from the base classes.
    /// </summary>
    [DataContract(Name = "ExposedPortMember", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class ExposedPortMember : Complex, IIdentifiable
    {
        private DirectionType _direction;

        [DataMember(Name = "Direction")]
        public virtual DirectionType Direction
        {
            get { return _direction; }
            // This setter raises no PropertyChanged, so Direction changes, including those made by
            // Reload, are not announced.
            internal set
            {
                _direction = value;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            ExposedPortMember entity = newValue as ExposedPortMember;

            if (entity != null)
            {
                this.Direction = entity.Direction;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    /// <summary>
    /// An Element belongs to a BaseTemplate through _owner and is the base of BaseParameter and
    /// Block, and through Block of Transform and BasePort.
    /// </summary>
    [DataContract(Name = "Element", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Element : Entity, IIdentifiable
    {
        /// <summary>
        /// The serialized form holds this Reference object; the Owner property below has no
        /// DataMember and resolves it on each read.
        /// </summary>
        [DataMember(Name = "Owner")]
        private Reference<BaseTemplate> _owner;
        private String _identifier;
        private String _description;
        private Position _position;
        private Boolean _isexcluded;
        private Boolean _canhideonfilter;

        [DataMember(Name = "Identifier")]
        public virtual String Identifier
        {
            get { return _identifier; }
            internal set
            {
                if (_identifier != value)
                {                    
                    _identifier = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
                }
            }
        }
        [DataMember(Name = "Description")]
        public virtual String Description
        {
            get { return _description; }
            internal set
            {
                if (_description != value)
                {
                    _description = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
                }
            }
        }
        [DataMember(Name = "Position")]
        public virtual Position Position
        {
            get { return _position; }
            internal set
            {
                // Position is assigned and announced on every set, with no equality check, so
                // Reload always raises a Position change.
                _position = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
            }
        }
        [DataMember(Name = "IsExcluded")]
        public virtual Boolean IsExcluded
        {
            get { return _isexcluded; }
            internal set
            {
                if (_isexcluded != value)
                {
                    _isexcluded = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsExcluded"));
                }
            }
        }
        [DataMember(Name = "CanHideOnFilter")]
        public virtual Boolean CanHideOnFilter
        {
            get { return _canhideonfilter; }
            // CanHideOnFilter raises no PropertyChanged, so its changes are not announced to
            // listeners.
            internal set
            {
                _canhideonfilter = value;
            }
        }

        public BaseTemplate Owner
        {
            get
            {
                if (_owner != null)
                    return _owner.Value;
                return null;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            Element entity = newValue as Element;

            if (entity != null)
            {
                // This instance must hold a non-null _owner; a source without one is skipped.
                if (entity._owner != null)
                    UpdateOneToOneRelationship("Owner", entity._owner.Key);

                // The scalar fields are copied after the owner link, through their setters; all
                // but Position and CanHideOnFilter raise events only when the value differs.
                this.Identifier = entity.Identifier;
                this.Description = entity.Description;
                this.Position = entity.Position;
                this.IsExcluded = entity.IsExcluded;
                this.CanHideOnFilter = entity.CanHideOnFilter;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        /// <summary>
        /// Only "Owner", in any letter case, is handled at this level. BaseParameter claims
        /// "Category" before reaching here, while Block, Transform and BasePort pass every name
        /// through to this method.
        /// </summary>
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            if (String.Compare(relationship, "Owner", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_owner.Update(relatedObjectId))
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
            }            
            else
            {
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
            }
        }
    }

    /// <summary>
    /// A parameter element with a canonical type, format, validation text, default value, lock
    /// flag, enumeration list and a Category link; it implements IBindable and ICachable.
    /// </summary>
    [DataContract(Name = "BaseParameter", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class BaseParameter: Element, IIdentifiable, IBindable, ICachable
    {
        /// <summary>
        /// The Category Reference is serialized through this field; the Category property below is
        /// computed from it and carries no DataMember.
        /// </summary>
        [DataMember(Name = "Category")]
        private Reference<Category> _category;
        private CanonicalType _type;
        private String _format;
        private String _validation;
        private Boolean _islocked;
        private String _defaultvalue;
        /// <summary>
        /// Unlike the References collections elsewhere, this is a plain List, and Reload refills it
        /// in place instead of merging it.
        /// </summary>
        private List<Enumeration> _enumerations;
        private Boolean _isimplicit;
        private Boolean _isdeferred;
        private DirectionType _direction;        

        [DataMember(Name = "Type")]
        public virtual CanonicalType Type
        {
            get { return _type; }
            internal set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Type"));
                }
            }
        }     
        [DataMember(Name = "Format")]
        public virtual String Format
        {
            get { return _format; }
            internal set
            {
                if (_format != value)
                {
                    _format = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Format"));
                }
            }
        }
        [DataMember(Name = "Validation")]
        public virtual String Validation
        {
            get { return _validation; }
            internal set
            {
                if (_validation != value)
                {
                    _validation = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Validation"));
                }
            }
        }
        [DataMember(Name = "IsLocked")]
        public virtual Boolean IsLocked
        {
            get { return _islocked; }
            internal set
            {
                if (_islocked != value)
                {
                    _islocked = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsLocked"));
                }
            }
        }
        [DataMember(Name = "DefaultValue")]
        public virtual String DefaultValue
        {
            get { return _defaultvalue; }
            internal set
            {
                if (_defaultvalue != value)
                {
                    _defaultvalue = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DefaultValue"));
                }
            }
        }
        [DataMember(Name = "Enumerations")]
        public virtual List<Enumeration> Enumerations
        {
            get { return _enumerations; }
            internal set
            {
                if (_enumerations != value)
                {
                    _enumerations = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Enumerations"));
                }
            }
        }
        [DataMember(Name = "IsImplicit")]
        public virtual Boolean IsImplicit
        {
            get { return _isimplicit; }
            internal set
            {
                // IsImplicit, IsDeferred and Direction are set without an equality check or
                // PropertyChanged, so changes to them are not announced.
                _isimplicit = value;
            }
        }
        [DataMember(Name = "IsDeferred")]
        public virtual Boolean IsDeferred
        {
            get { return _isdeferred; }
            internal set
            {
                _isdeferred = value;
            }
        }
        [DataMember(Name = "Direction")]
        public virtual DirectionType Direction
        {
            get { return _direction; }
            internal set
            {
                _direction = value;
            }
        }
     
        public Category Category
        {
            get
            {
                if (_category != null)
                    return _category.Value;
                return null;
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            // The base chain runs first, so Element's owner link and scalar fields are already
            // updated when this level copies its own fields.
            base.Reload(newValue);

            BaseParameter entity = newValue as BaseParameter;

            if (entity != null)
            {
                this.Type = entity.Type;
                this.Format = entity.Format;
                this.Validation = entity.Validation;
                this.IsLocked = entity.IsLocked;
                this.DefaultValue = entity.DefaultValue;

                // The link is re-pointed by key only when the source has a Category reference. The
                // call goes through the virtual method and lands in this class's override, which
                // calls Update on this._category without a null check.
                if (entity._category != null)
                    UpdateOneToOneRelationship("Category", entity._category.Key);

                // Clear followed by AddRange keeps the same List instance and replaces its
                // contents: if this holds [A, B] and the source holds [C], the result is [C]. No
                // PropertyChanged is raised for Enumerations. This list must be non-null, and
                // List.AddRange throws ArgumentNullException if the source list is null.
                this.Enumerations.Clear();
                this.Enumerations.AddRange(entity.Enumerations);

                this.IsImplicit = entity.IsImplicit;
                this.IsDeferred = entity.IsDeferred;
                this.Direction = entity.Direction;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        /// <summary>
        /// "Category" in any case is handled here, and an event is raised only if Update reports a
        /// change; "Owner" and every other name continue to Element's override.
        /// </summary>
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            if (String.Compare(relationship, "Category", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (_category.Update(relatedObjectId))
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
            }
            else
            {
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
            }
        }
    }

    /// <summary>
    /// A Block is an Element with three filter flags and its own Members collection; Transform and
    /// BasePort derive from it.
    /// </summary>
    [DataContract(Name = "Block", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Block : Element, IIdentifiable
    {
        private Boolean _isselectedfiltered;
        private Boolean _isunboundfiltered;
        private Boolean _isdeferredfiltered;
        private References<Member> _members;        

        [DataMember(Name = "IsSelectedFiltered")]
        public Boolean IsSelectedFiltered
        {
            get { return _isselectedfiltered; }
            internal set
            {
                if (_isselectedfiltered != value)
                {
                    _isselectedfiltered = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsSelectedFiltered"));
                }
            }
        }
        [DataMember(Name = "IsUnboundFiltered")]
        public Boolean IsUnboundFiltered
        {
            get { return _isunboundfiltered; }
            internal set
            {
                if (_isunboundfiltered != value)
                {
                    _isunboundfiltered = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsUnboundFiltered"));
                }
            }
        }
        [DataMember(Name = "IsDeferredFiltered")]
        public Boolean IsDeferredFiltered
        {
            get { return _isdeferredfiltered; }
            internal set
            {
                if (_isdeferredfiltered != value)
                {
                    _isdeferredfiltered = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsDeferredFiltered"));
                }
            }
        }
        [DataMember(Name = "Members")]
        public References<Member> Members
        {
            get { return _members; }
            internal set
            {
                if (_members != value)
                {
                    _members = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Members"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();

            // Members are flushed after the base queue; the collection must be non-null.
            Members.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);

            Block entity = newValue as Block;

            if (entity != null)
            {
                // Members are merged into the existing collection before the three filter flags
                // are set through their change-checking setters.
                this.Members.ApplyChanges(entity.Members);

                this.IsSelectedFiltered = entity.IsSelectedFiltered;
                this.IsUnboundFiltered = entity.IsUnboundFiltered;
                this.IsDeferredFiltered = entity.IsDeferredFiltered;                
            }
        }
        public override void OnDelete()
        {
            // Member references are cleared before Element and the base run their delete steps.
            this.Members.ClearReferences();

            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }

    /// <summary>
    /// Transform adds no state, and each override only forwards to Block, so a Transform behaves
    /// exactly as a Block does.
    /// </summary>
    [DataContract(Name = "Transform", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Transform : Block, IIdentifiable
    {
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
    
    /// <summary>
    /// A port is a Block with a role, cardinality, interface and two rule settings, and it
    /// implements IRuleable and ICachable.
    /// </summary>
    [DataContract(Name = "BasePort", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class BasePort : Block, IIdentifiable, IRuleable, ICachable
    {
        private RoleType _role;
        private Cardinality _cardinality;
        private Interface _interface;
        private RuleType _always;
        private RuleType _leftright;

        [DataMember(Name = "Role")]
        public virtual RoleType Role
        {
            get { return _role; }
            // Role, Cardinality and Interface are stored without notification, while Always and
            // LeftRight below compare first and raise PropertyChanged on change.
            internal set
            {
                _role = value;
            }
        }
        [DataMember(Name = "Cardinality")]
        public virtual Cardinality Cardinality
        {
            get { return _cardinality; }
            internal set
            {
                _cardinality = value;
            }
        }
        [DataMember(Name = "Interface")]
        public virtual Interface Interface
        {
            get { return _interface; }
            internal set
            {
                _interface = value;
            }
        }
        [DataMember(Name = "Always")]
        public virtual RuleType Always
        {
            get { return _always; }
            internal set
            {
                if (_always != value)
                {
                    _always = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Always"));
                }
            }
        }
        [DataMember(Name = "LeftRight")]
        public virtual RuleType LeftRight
        {
            get { return _leftright; }
            internal set
            {
                if (_leftright != value)
                {
                    _leftright = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("LeftRight"));
                }
            }
        }

        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            // After Block's merge of Members and flags and Element's owner update, this copies the
            // five port fields; only Always and LeftRight can raise events.
            base.Reload(newValue);

            BasePort entity = newValue as BasePort;

            if (entity != null)
            {
                this.Role = entity.Role;
                this.Cardinality = entity.Cardinality;
                this.Interface = entity.Interface;
                this.Always = entity.Always;
                this.LeftRight = entity.LeftRight;
            }
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        /// <summary>
        /// BasePort defines no relationship of its own; names pass through Block to Element, where
        /// "Owner" is resolved, and anything else reaches the base handler.
        /// </summary>
        public override void UpdateOneToOneRelationship(String relationship, Int64 relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
