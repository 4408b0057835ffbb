/*
 * Declares the serializable messages that the templatization layer sends as commands. Each class
 * pairs a fixed data contract name and namespace with plain get/set properties over private
 * fields, and derives from one of the framework bases: Command, Command<T>, StaticTargetCommand,
 * UserCommand, MultitargetCommand<T> or QueryInfo. No property validates, copies or defaults its
 * value, so a sender fills the members and the serializer carries exactly those marked DataMember.
 * Several types declare no members at all, so their contract name alone identifies the request.
 * The binding messages share Binding, IBindable and BindingType, and CreateBindings gathers a list
 * of CreateBindingArgs, each naming one source, one destination and a binding type.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert;
    using JaldeMex.ProcessExpert.Common;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Faulting;
    using JaldeMex.ProcessExpert.Presentation;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.Systems.Commands;
    using JaldeMex.ProcessExpert.Templatization.Transient;
    using JaldeMex.ProcessExpert.Templatization.Wizard;

    /// <summary>
    /// The explicit Name and Namespace fix the wire identity apart from the C# type. Renaming the
    /// class therefore leaves peers working, but changing either string breaks exchange with any
    /// side that still uses the old one. Because DataContract is present, only members marked
    /// DataMember are serialized: the public property carries the value, and the private field is
    /// not written on its own.
    /// </summary>
    [DataContract(Name = "AcquireTemplateLockForOfflineSecurityChange", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class AcquireTemplateLockForOfflineSecurityChange : StaticTargetCommand
    {
        #region DataMembers

        /// <summary>
        /// No initializer is given, and DataContractSerializer creates objects without running
        /// constructors or field initializers. A default written here as an initializer would
        /// therefore not survive deserialization: an unset member comes back at its type default.
        /// </summary>
        private Guid _clientguid;
        [DataMember(Name = "ClientGuid")]
        public Guid ClientGuid
        {
            get
            {
                return _clientguid;
            }
            set
            {
                _clientguid = value;
            }
        }

        #endregion

        /// <summary>
        /// This empty override adds no setup of its own, so ClientGuid holds only what the sender
        /// assigned or what deserialization restored.
        /// </summary>
        public override void Initialize()
        {

        }
    }

    /// <summary>
    /// This class has no data members, so the request is told apart from others only by its
    /// contract name, and that Name string is its whole payload.
    /// </summary>
    [DataContract(Name = "CancelTemplateWizard", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CancelTemplateWizard : Command
    {

    }

    [DataContract(Name = "CanRedo", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanRedo : QueryInfo
    {
    }

    /// <summary>
    /// This type derives from the generic Command with object as the type argument, while CanUndo
    /// and CanRedo derive from QueryInfo.
    /// </summary>
    [DataContract(Name = "CanVerifyTemplateOfflinePassword", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanVerifyTemplateOfflinePassword : Command<Object>
    {

    }

    [DataContract(Name = "CanUndo", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CanUndo : QueryInfo
    {
    }

    [DataContract(Name = "ForgotOfflineSecurityPassword", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ForgotOfflineSecurityPassword : StaticTargetCommand
    {
        public override void Initialize()
        {
        }
    }

    [DataContract(Name = "ManageTemplateContentOnProtection", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ManageTemplateContentOnProtection : StaticTargetCommand
    {
        #region DataMembers

        /// <summary>
        /// The setter stores the list reference it is given, not a copy, so edits the caller makes
        /// to that list afterwards show through until serialization. The field is null until it is
        /// set.
        /// </summary>
        private List<long> _contentkeys;
        [DataMember(Name = "ContentKeys")]
        public List<long> ContentKeys
        {
            get
            {
                return _contentkeys;
            }
            set
            {
                _contentkeys = value;
            }
        }

        #endregion

        public override void Initialize()
        {
        }
    }

    [DataContract(Name = "ManageTemplateOfflineSecurityPassword", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class ManageTemplateOfflineSecurityPassword : Systems.Commands.ManageOfflineSecurityPassword
    {

    }

    [DataContract(Name = "VerifyTemplateOfflinePassword", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class VerifyTemplateOfflinePassword : StaticTargetCommand
    {
        #region DataMembers

        /// <summary>
        /// The password is kept as a plain string with no transformation in this class, so it is
        /// serialized in exactly the form the caller sets.
        /// </summary>
        private String _password;
        [DataMember(Name = "Password")]
        public String Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        #endregion

        public override void Initialize()
        {
        }
    }

    /// <summary>
    /// This query and CreateTemplateFromWizard declare the same two members with the same contract
    /// names and types, so one FacetCommonParameter and one parameter list can be assigned to
    /// either. Keep the two in step when adding members.
    /// </summary>
    [DataContract(Name = "GetTemplateComposition", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class GetTemplateComposition : QueryInfo
    {
        #region DataMembers

        private FacetCommonParameter _commonparameter;
        [DataMember(Name = "CommonParameter")]
        public FacetCommonParameter CommonParameter
        {
            get
            {
                return _commonparameter;
            }
            set
            {
                _commonparameter = value;
            }
        }

        private List<FacetCreationParameter> _parameters;
        [DataMember(Name = "Parameters")]
        public List<FacetCreationParameter> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "CreateTemplateFromWizard", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateTemplateFromWizard : UserCommand
    {
        #region DataMembers

        private FacetCommonParameter _commonparameter;
        [DataMember(Name = "CommonParameter")]
        public FacetCommonParameter CommonParameter
        {
            get
            {
                return _commonparameter;
            }
            set
            {
                _commonparameter = value;
            }
        }

        private List<FacetCreationParameter> _parameters;
        [DataMember(Name = "Parameters")]
        public List<FacetCreationParameter> Parameters
        {
            get
            {
                return _parameters;
            }
            set
            {
                _parameters = value;
            }
        }

        #endregion

        public override void Initialize()
        {
        }
    }

    [DataContract(Name = "SaveDuplicateTemplate", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class SaveDuplicateTemplate : Command
    {
        #region DataMembers

        /// <summary>
        /// XElement is a member type that DataContractSerializer supports, so the catalog travels
        /// as an XML subtree inside the message rather than as escaped text.
        /// </summary>
        private XElement _catalog;
        [DataMember(Name = "Catalog")]
        public XElement Catalog
        {
            get
            {
                return _catalog;
            }
            set
            {
                _catalog = value;
            }
        }

        private List<Entity> _locations;
        [DataMember(Name = "Locations")]
        public List<Entity> Locations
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

    [DataContract(Name = "UpdateBinding", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBinding : Command
    {
        #region DataMembers

        /// <summary>
        /// The property has the same name as its type. C# binds Binding to the property where a
        /// value is expected and to the type where a type is expected, so the pairing compiles, but
        /// new code in this class must be read with that in mind.
        /// </summary>
        private Binding _binding;
        [DataMember(Name = "Binding")]
        public Binding Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                _binding = value;
            }
        }

        /// <summary>
        /// This list is typed as the interface IBindable, so DataContractSerializer must be able to
        /// resolve each element's runtime type, for example through known types. Otherwise
        /// serializing the message throws.
        /// </summary>
        private List<IBindable> _destination;
        [DataMember(Name = "Destination")]
        public List<IBindable> Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
            }
        }

        private List<IBindable>  _source;
        [DataMember(Name = "Source")]
        public List<IBindable> Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// This is not a command. It is the element type of CreateBindings.Bindings, and each instance
    /// describes a single link.
    /// </summary>
    [DataContract(Name = "CreateBindingArgs", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateBindingArgs
    {
        #region DataMembers

        /// <summary>
        /// This member is interface-typed like UpdateBinding's lists, so its runtime type must also
        /// be resolvable by the serializer.
        /// </summary>
        private IBindable _source;
        [DataMember(Name = "Source")]
        public IBindable Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }        
        
        private IBindable _destination;
        [DataMember(Name = "Destination")]
        public IBindable Destination
        {
            get
            {
                return _destination;
            }
            set
            {
                _destination = value;
            }
        }

        private BindingType _bindingtype;
        [DataMember(Name = "BindingType")]
        public BindingType BindingType
        {
            get
            {
                return _bindingtype;
            }
            set
            {
                _bindingtype = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "CreateBindings", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateBindings : Command<List<Binding>>
    {
        #region DataMembers

        private List<CreateBindingArgs> _bindings;
        [DataMember(Name = "Bindings")]
        public List<CreateBindingArgs> Bindings
        {
            get
            {
                return _bindings;
            }
            set
            {
                _bindings = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "DeleteBindings", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class DeleteBindings : Command
    {
        #region DataMembers

        private List<Binding> _targetlist;
        [DataMember(Name = "TargetList")]
        public List<Binding> TargetList
        {
            get
            {
                return _targetlist;
            }
            set
            {
                _targetlist = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "Undo", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Undo : Command
    {
    }

    [DataContract(Name = "Redo", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Redo : Command
    {
    }

    [DataContract(Name = "CreateTemplateTargets", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class CreateTemplateTargets : MultitargetCommand<BaseTemplate>
    {
        #region DataMembers

        private string _identifier;
        [DataMember(Name = "Identifier")]
        public String Identifier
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
        /// A property named Type hides System.Type by simple name inside this class. Code added
        /// here that means the framework type must qualify it.
        /// </summary>
        private string _type;
        [DataMember(Name = "Type")]
        public String Type
        {
            get
            {
                return _type;
            }
            set
            {
                _type = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "Purge", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class Purge : Command<string>
    {
        #region DataMembers

        private XElement _catalog;
        [DataMember(Name = "Catalog")]
        public XElement Catalog
        {
            get
            {
                return _catalog;
            }
            set
            {
                _catalog = value;
            }
        }

        #endregion
    }

    [DataContract(Name = "UpdateBaseTemplateIdentifier", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBaseTemplateIdentifier : Command
    {
        #region DataMembers

        private string _identifier;
        [DataMember(Name = "Identifier")]
        public String Identifier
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

        #endregion
    }

    [DataContract(Name = "UpdateBindingType", Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class UpdateBindingType : Command
    {
        #region DataMembers

        private Binding _binding;
        [DataMember(Name = "Binding")]
        public Binding Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                _binding = value;
            }
        }

        private BindingType _bindingtype;
        [DataMember(Name = "BindingType")]
        public BindingType BindingType
        {
            get
            {
                return _bindingtype;
            }
            set
            {
                _bindingtype = value;
            }
        }

        #endregion
    }
}
