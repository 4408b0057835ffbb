/*
 * Persists an instance member created from a solver Parameter. It keeps the identifier of the
 * template that owns the parameter, the parameter's lock state and a string Value. The constructor
 * and Update copy the template identifier and lock state from a parameter. The property setters
 * call OnModified only when the stored text actually changes.
 */
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Application
{
    [Persistible]
    public class IdentifierParameter : InstanceMember
    {
        [Persistent]
        private string templateIdentifier;

        [Persistent]
        private string value;

        internal IdentifierParameter(Parameter parameter, Instance instance)
            : base(parameter, instance)
        {
            // If the parameter's parent is not a Template, TemplateIdentifier stays null.
            Template t = parameter.Parent as Template;
            if (t != null)
            {
                this.TemplateIdentifier = t.TemplateIdentifier;
            }
            this.IsLocked = parameter.IsLocked;
        }

        [Persistent]
        public string TemplateIdentifier
        {
            get
            {
                return this.templateIdentifier;
            }
            private set
            {
                // The comparison is by string equality, so assigning identical text raises no
                // modification.
                if (this.templateIdentifier != value)
                {
                    var oldValue = this.templateIdentifier;
                    this.templateIdentifier = value;
                    this.OnModified("TemplateIdentifier", value, oldValue);
                }
            }
        }

        [Persistent]
        public string Value
        {
            get
            {
                return this.value;
            }
            set
            {
                if(this.value != value)
                {
                    var oldValue = this.value;
                    this.value = value;
                    this.OnModified("Value", value, oldValue);
                }
            }
        }


        public override void Update(SolverItem item)
        {
            // The base update runs first; an item that is not a Parameter changes nothing further
            // here.
            base.Update(item);
            Parameter newParameter = item as Parameter;

            if (newParameter != null)
            {
                Template t = newParameter.Parent as Template;
                // When the new parent is not a Template, the previous TemplateIdentifier is kept,
                // not cleared.
                if (t != null)
                {
                    this.TemplateIdentifier = t.TemplateIdentifier;
                }
                this.IsLocked = newParameter.IsLocked;
            }
        }
    }
}
