/*
 * Instance of an element built from a template, with flags for enabled state, exposed parameters,
 * exposed interfaces, selection value and optionality, plus a reference to the stored template.
 * The constructor and Update both call SetInstanceValues, so Template and IsOptional are refreshed
 * from the solver template each time. Update calls the base first. Each setter calls OnModified
 * only on a real change. IsEnabled is public, the exposure and selection flags are internal, and
 * IsOptional and Template are private, so only SetInstanceValues sets them here.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// Instance of Optional Element.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
 

    public class InstanceStruct : InstanceMember
    {
        [Persistent]
        private bool _isEnabled;

        [Persistent]
        [DataMember]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                if (_isEnabled != value)
                {
                    var oldValue = _isEnabled;
                    _isEnabled = value ;
                    OnModified("IsEnabled", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        [Persistent]
        private bool _hasExposedParameter;

        [Persistent]
        [DataMember]
        public bool HasExposedParameter
        {
            get { return _hasExposedParameter; }
            // Internal setter: only code in this assembly can set exposure.
            internal set
            {
                if (_hasExposedParameter != value)
                {
                    var oldValue = _hasExposedParameter;
                    _hasExposedParameter = value ;
                    OnModified("HasExposedParameter", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        [Persistent]
        private bool _hasExposedInterface;

        [Persistent]
        [DataMember]
        public bool HasExposedInterface
        {
            get { return _hasExposedInterface; }
            internal set
            {
                if (_hasExposedInterface != value)
                {
                    var oldValue = _hasExposedInterface;
                    _hasExposedInterface = value ;
                    OnModified("HasExposedInterface", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        [Persistent]
        private bool _selectionParameterValue;

       [Persistent]
        [DataMember]
        public bool SelectionParameterValue
        {
           get { return _selectionParameterValue; }
            // Internal like the exposure flags; a change is recorded only when the flag flips.
            internal set
            {
                if (_selectionParameterValue != value)
                {
                    var oldValue = _selectionParameterValue;
                    _selectionParameterValue = value ;
                    OnModified("SelectionParameterValue", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }
        

        [Persistent]
        private bool _isOptional;

        [Persistent]
        [DataMember]
        public bool IsOptional
        {
            get { return _isOptional; }
            private set
            {
                if (_isOptional != value)
                {
                    var oldValue = _isOptional;
                    _isOptional = value ;
                    OnModified("IsOptional", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        /// <summary>
        /// Kept as a Reference and serialized under the name "Template". The property converts
        /// between Reference&lt;BaseTemplate&gt; and BaseTemplate on get and set.
        /// </summary>
        [Persistent]
        [DataMember(Name="Template")]
        private Reference<BaseTemplate> _template;

        [Persistent]
        public BaseTemplate Template
        {
            get { return _template; }
            private set
            {
                // A change is raised only when the new template differs from the stored one.
                if (_template!= value )
                {
                    BaseTemplate oldValue = _template;
                    _template= value;
                    OnModified("Template", value, oldValue  , updatingDerivedProperty: true);
                }
            }
        }

        public InstanceStruct(Solver.Template template, Instance instance)
            : base(template, instance)
        {
            SetInstanceValues(template);
        }
        
        /// <summary>
        /// The item must be a Solver.Template, or the cast below throws.
        /// </summary>
        public override void Update(SolverItem item)
        {
            base.Update(item);
            SetInstanceValues((Solver.Template)item);
        }

        private void SetInstanceValues(Solver.Template template)
        {
            // The template must be a ReferenceType. Its TemplateId is opened through the current
            // data provider on each call, so the stored template reflects what is currently
            // persisted.
            Template = SvcExecutionContext.Current.DataProvider.Open<Templatization.Template>(((ReferenceType)template).TemplateId);
            // IsOptional mirrors whether the selection parameter is deferred.
            IsOptional = ((ReferenceType)template).SelectionParameter.IsDeferred;
        }
    }
}
