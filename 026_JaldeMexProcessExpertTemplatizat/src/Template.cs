/*
 * Maintains a process template's attributes, its parameter categories, its included interface
 * ports and the bindings between its elements, on top of the element, binding and rule handling
 * inherited from BaseTemplate. The constructor creates three system parameters and the interfaces
 * rule table at Rules[0]; include-port columns are later created in that table, and ToInclude
 * reads them back. Every parameter sits in a category, and removing or moving a parameter calls
 * PurgeCategories, so categories left empty disappear. Configuration import walks configured
 * groups and creates parameters, input values and included ports right away. "Binding" entries are
 * only collected in a dictionary and wired after every group is processed, so their sources can be
 * elements created later in the same pass. ToInclude turns the template into an Include block that
 * exposes its parameters and ports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Source.Transient;
using JaldeMex.ProcessExpert.Templatization.Wizard;

namespace JaldeMex.ProcessExpert.Templatization
{
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    public abstract partial class Template : BaseTemplate
    {
        /// <summary>
        /// Backing list, wrapped in References so that changes are tracked against this template
        /// under the name "Attributes". It is assigned only through the Attributes property setter,
        /// which also raises the change notification.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Attributes")]
        private References<Attribute> attributes;

        /// <summary>
        /// Backing list for categories. CreateCategory inserts each new non-deferred category after
        /// the last non-deferred one, so categories created that way stay ahead of any deferred
        /// categories that follow them.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Categories")]
        private References<Category> categories;
        [DataMember]
        public virtual TemplateType Type { get; private set; }

        [DataMember]
        public string Subtype { get; set; }

        #region Contract

        [Persistent]
        public IList<Attribute> Attributes
        {
            get
            {
                return this.attributes;
            }

            // Assigning the list that is already held does nothing. Any other list is wrapped in a
            // new References owned by this template, and OnModified receives the raw new value and
            // the previous wrapper.
            internal set
            {
                if (!ReferenceEquals(this.attributes, value))
                {
                    IList<Attribute> __Previous = this.attributes;
                    this.attributes = new References<Attribute>(value, this, "Attributes");
                    OnModified("Attributes", value, __Previous, true);
                }
            }
        }

        [Persistent]
        public IList<Category> Categories
        {
            get
            {
                return this.categories;
            }

            // Same pattern as Attributes. Read assigns through this setter, so loading raises the
            // same modification notification as an edit.
            internal set
            {
                if (!ReferenceEquals(this.categories, value))
                {
                    IList<Category> __Previous = this.categories;
                    this.categories = new References<Category>(value, this, "Categories");
                    OnModified("Categories", value, __Previous, true);
                }
            }
        }

        /// <summary>
        /// Collects the templates this one depends on: the origin of each Include element plus the
        /// interface of each IncludedPort. A template reached both ways, or included twice, appears
        /// once.
        /// </summary>
        public override IList<BaseTemplate> Dependencies
        {
            get
            {
                var __IncludedElements = Elements.OfType<Include>().Select(e => e.Origin);
                var __IncludedInterfaces = Elements.OfType<IncludedPort>().Select(e => e.Interface);
                return __IncludedElements.Union(__IncludedInterfaces.Cast<BaseTemplate>()).Distinct().ToList();
            }
        }

        /// <summary>
        /// Returns the table the constructor adds first. Include-port columns are created here, and
        /// ToInclude takes the exposed ports from its columns.
        /// </summary>
        public Table InterfacesRuleTable
        {
            get { return Rules[0]; }
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Attributes and Categories must be assigned before the CreateParameter calls, because
        /// CreateParameter files each parameter into a category through GetOrCreateCreateCategory.
        /// </summary>
        protected internal Template()
        {
            // Creates the Top-Level Parameters
            Attributes = new List<Attribute>();
            Categories = new List<Category>();

            // These identifiers start with "$", so the five-argument CreateParameter keeps them as
            // given. Their positions are stacked 30 units apart, and all three go into the
            // "$System" category.
            CreateParameter(new Position(30, 30), "$System", CanonicalType.String, "$InstanceID", "Instance Identifier");
            CreateParameter(new Position(30, 60), "$System", CanonicalType.String, "$Description", "Instance Description");
            // "$Area" is left out of the exposed members when ToInclude builds an Include from
            // this template.
            CreateParameter(new Position(30, 90), "$System", CanonicalType.Enumeration, "$Area", "Security Area");

            // Creates the Rule table containing Interfaces
            Rules.Add(new Table());
        }

        /// <summary>
        /// Deletes each attribute and each category before the base deletion runs for the rest of
        /// the template.
        /// </summary>
        public override void Delete()
        {
            Attributes.ForEach(attribute => attribute.Delete());
            Categories.ForEach(category => category.Delete());
            base.Delete();
        }

        /// <summary>
        /// Toggles the "$Disable" pin of an included port. If the pin exists, its bindings are
        /// removed and the pin is deleted. Otherwise a Boolean input property named "$Disable" is
        /// inserted. UpdateRuleableAlways calls this for included ports.
        /// </summary>
        public void SwitchIncludedPortDisable(IncludedPort includedPort)
        {
            Pin __DisablePin = includedPort.Disable;
            // Defaults to the first compartment, which is correct when the port has a single
            // compartment.
            Compartment __DisabledCompartment = includedPort.Members.OfType<Compartment>().FirstOrDefault();

            if (__DisablePin != null)
            {
                List<Compartment> __IncludedPortMembers = includedPort.Members.OfType<Compartment>().ToList();

                // With several compartments, the one that actually holds the pin is searched for.
                // If none holds it, the first compartment stays selected, and the Contains check
                // below then sends the deletion to the port itself.
                if (__IncludedPortMembers.Count > 1)
                {
                    foreach (Compartment __IncludedPortMember in __IncludedPortMembers)
                    {
                        if (__IncludedPortMember.Members.Contains(__DisablePin))
                        {
                            __DisabledCompartment = __IncludedPortMember;
                            break;
                        }
                    }
                }
                
                // Bindings are removed before the pin is deleted, so no binding is left pointing
                // at a removed member.
                DeleteBindings(__DisablePin);

                if (__DisabledCompartment != null && __DisabledCompartment.Members.Contains(__DisablePin))
                {
                    __DisabledCompartment.DeleteMember(__DisablePin);
                }
                else
                {
                    includedPort.DeleteMember(__DisablePin);
                }
            }
            else
            {
                // The inserted pin gets the included port as its owner explicitly.
                includedPort.InsertPinBefore<Property>(string.Empty, DirectionType.Input, CanonicalType.Boolean, "$Disable", null)
                    .Owner = includedPort;
            }
        }

        #region Attribute

        /// <summary>
        /// The identifier is checked against the identifiers of the existing attributes before the
        /// new attribute is added.
        /// </summary>
        public Attribute CreateAttribute(string identifier)
        {
            Helper.ValidateIdentifier(Attributes.Select(a => a.Identifier), identifier, false);
            Attribute template = new Attribute {Identifier = identifier};
            Attributes.Add(template);
            return template;
        }

        public Attribute CreateAttribute(string identifier, params string[] values)
        {
            Helper.ValidateIdentifier(Attributes.Select(a => a.Identifier), identifier, false);
            // Every value is trimmed, so " Low " is stored as "Low".
            Attribute template = new Attribute {Identifier = identifier, Values = values.Select(v => v.Trim()).ToList()};
            Attributes.Add(template);
            return template;
        }

        /// <summary>
        /// Replaces the whole value list with trimmed copies. The attribute identifier is not
        /// checked here.
        /// </summary>
        public void UpdateAttributeValues(Attribute attribute, List<string> values)
        {
            attribute.Values = values.Select(v => v.Trim()).ToList();
        }

        /// <summary>
        /// Only removes the attribute from this template's list. The attribute's own Delete is not
        /// called here, unlike in the template's Delete.
        /// </summary>
        public void DeleteAttribute(Attribute attribute)
        {
            Attributes.Remove(attribute);
        }

        #endregion

        #region Category

        /// <summary>
        /// Only the identifier format is checked here. Reuse of an existing identifier is handled
        /// by GetOrCreateCreateCategory, the caller. The new category is placed after the last
        /// non-deferred one.
        /// </summary>
        private Category CreateCategory(string identifier, bool isUnderscoreAllowed = false)
        {
            Helper.ValidateIdentifierFormat(identifier, isUnderscoreAllowed);

            Category category = new Category(identifier);
            Helper.InsertAfter(Categories, Categories.LastOrDefault(c => !c.IsDeferred), category);

            return category;
        }

        /// <summary>
        /// Creates a deferred category from the specified identifier.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="order">The order with which deferred category are sorted.</param>
        /// <returns>The created deferred category.</returns>
        public Category CreateDeferredCategory(string identifier, IEnumerable<string> order)
        {
            // The second constructor argument marks the category as deferred. SortedAdd places it
            // using a comparer built from the order sequence.
            Category category = new Category(identifier, true);
            Categories.SortedAdd(category, new Category.Comparer(order));

            return category;
        }

        /// <summary>
        /// Re-order the deferred categories specified with the set of paths of predecessor.
        /// </summary>
        /// <param name="list">The set of deferred categories.</param>
        /// <param name="order">The set of paths of predecessor.</param>
        public void ReorderDeferredCategory(IEnumerable<string> list, IEnumerable<string> order)
        {
            // Works in two phases. First every deferred category whose identifier is in the list
            // is removed; ToList takes a snapshot so Categories can change during the loop. Then
            // each removed category is reinserted in sorted position. Removing first means the
            // comparer places them only among the categories that remain.
            List<Category> __Categories = new List<Category>();

            foreach (Category category in Categories.Where(c => c.IsDeferred && list.Contains(c.Identifier, Helper.Comparer)).ToList())
            {
                Categories.Remove(category);
                __Categories.Add(category);
            }

            Category.Comparer comparer = new Category.Comparer(order);

            foreach (Category category in __Categories)
            {
                // A deferred category's identifier is a path whose first segment names an include.
                // Its members are reordered to follow the parameters that include exposes under
                // that path.
                category.Reorder(GetExposedParameters(category.Identifier));
                Categories.SortedAdd(category, comparer);
            }
        }

        /// <summary>
        /// Example: for the path "Inc1\Sub", the include "Inc1" is chosen, exposed paths starting
        /// with "Inc1\Sub\" are kept, and the last segment of each is returned, so "Inc1\Sub\Speed"
        /// gives "Speed". First throws when no include has that identifier.
        /// </summary>
        private IEnumerable<string> GetExposedParameters(string path)
        {
            return Elements.OfType<Include>().First(i => i.Identifier == path.Split(new[] { "\\" }, StringSplitOptions.None).First())
                .GetAllExposedPathWithIdentifier().Where(p => p.StartsWith(path + "\\", StringComparison.Ordinal)).Select(p => p.Split(new[] { "\\" }, StringSplitOptions.None).Last())
                .ToList();
        }

        /// <summary>
        /// Only non-deferred categories are matched, with exact equality. A deferred category with
        /// the same identifier does not stop a new one from being created. isUnderscoreAllowed
        /// matters only when a category is created.
        /// </summary>
        public Category GetOrCreateCreateCategory(string identifier, bool isUnderscoreAllowed = false)
        {
            return Categories.FirstOrDefault(c => !c.IsDeferred && c.Identifier == identifier) ?? CreateCategory(identifier, isUnderscoreAllowed);
        }

        /// <summary>
        /// The category is removed from the list before it is deleted.
        /// </summary>
        public void DeleteCategory(Category category)
        {
            Categories.Remove(category);
            category.Delete();
        }

        /// <summary>
        /// The category is removed first, so the reference's position is found in the list without
        /// it.
        /// </summary>
        public void ReorderCategory(Category category, Category reference, bool isAfter)
        {
            Categories.Remove(category);

            if (isAfter)
            {
                Helper.InsertAfter(Categories, reference, category);
            }
            else
            {
                Helper.InsertBefore(Categories, reference, category);
            }
        }
        #endregion

        #region BaseParameter

        [SuppressMessage ("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification="Reviewed. Suppression is OK here.")]
        public Parameter CreateParameter(Position position, string category, CanonicalType type,  string identifier, string description, string etymon,  bool isBounded = false, bool setIdentifier = false)
        {
            // The parameter is created through the inherited CreateElement at the given position
            // before any property is set.
            Parameter parameter = CreateElement<Parameter>(position);
            parameter.Type = type;

            if (!string.IsNullOrWhiteSpace(identifier) && (identifier.StartsWith("$") || setIdentifier))
            {
                parameter.Identifier = identifier;
            }

            if (!string.IsNullOrEmpty(description))
            {
                parameter.Description = description;
            }

            if (isBounded)
            {
                // Parameters can have whitespaces in IEC61131-3 identifier so when generating
                // a temporary name (if no identifier has been provided) there could be some.
                // So, replace whitespaces by underscores when those are allowed.
                parameter.Identifier = Helper.GenerateOrValidateTemplateIdentifier(identifier, Helper.Identifiers(Elements), etymon, typeof(Parameter).Name, parameter.IsUnderscoreAllowed);
            }

            // A blank category name files the parameter under "Others".
            category = string.IsNullOrWhiteSpace(category) ? "Others" : category;
            // The parameter's underscore rule is passed on, so a newly created category follows
            // the same rule as the parameter's identifier.
            GetOrCreateCreateCategory(category, parameter.IsUnderscoreAllowed).Add(parameter);

            return parameter;
        }

        /// <summary>
        /// Not bounded and with "Parameter" as the etymon, so only "$" identifiers are applied. The
        /// constructor relies on this overload.
        /// </summary>
        public Parameter CreateParameter(Position position, string category, CanonicalType type, string identifier, string description)
        {
            return CreateParameter(position, category, type, identifier, description, "Parameter");
        }

        /// <summary>
        /// Bounded, so the identifier is validated or generated. No description is set.
        /// </summary>
        public Parameter CreateParameter(Position position, string category, CanonicalType type, string identifier)
        {
            return CreateParameter(position, category, type, identifier, null, "Parameter", true);
        }

        /// <summary>
        /// Returns null when CanCreateBinding refuses a binding with no source. For a Member
        /// destination the etymon joins the owner and member identifiers with '_'; for example,
        /// owner "Valve1" and member "Open" give "Valve1_Open". Any other destination gets a null
        /// etymon. The parameter is a String in the "Others" category.
        /// </summary>
        public Parameter CreateBoundedParameter(IBindable destination)
        {
            if (!CanCreateBinding(null, destination))
            {
                return null;
            }

            Member member = destination as Member;
            string __Etymon = member != null ? string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", member.Owner.Identifier, '_', member.Identifier) : null;

            Parameter parameter = CreateParameter(new Position(true), string.Empty, CanonicalType.String, null, null, __Etymon, true);
            // Binds the new parameter as the source feeding the destination.
            CreateBinding(parameter, destination);

            return parameter;
        }

        /// <summary>
        /// The parameter is taken out of its category and empty categories are purged before the
        /// element is deleted. DeleteIncludeDeferred also uses this for deferred parameters.
        /// </summary>
        public void DeleteBaseParameter(BaseParameter baseParameter)
        {
            baseParameter.Category.Remove(baseParameter);
            PurgeCategories();

            DeleteElement(baseParameter);
        }

        /// <summary>
        /// Implicit parameters cannot be deleted.
        /// </summary>
        protected bool CanDeleteBaseParameter(BaseParameter parameter)
        {
            return !parameter.IsImplicit;
        }

        /// <summary>
        /// Moves the parameter to the named category, creating it with underscores disallowed if it
        /// does not exist. The purge then drops the old category if it is now empty.
        /// </summary>
        public void UpdateParameterCategory(BaseParameter parameter, string identifier)
        {
            parameter.Category.Remove(parameter);
            GetOrCreateCreateCategory(identifier).Add(parameter);
            PurgeCategories();
        }

        public void UpdateParameterType(BaseParameter parameter, CanonicalType type)
        {
            parameter.UpdateType(type);
        }

        public void UpdateBaseParameterDefaultValue(BaseParameter parameter, string defaultValue)
        {
            parameter.UpdateDefaultValue(defaultValue);
        }

        /// <summary>
        /// Each item must be an Enumeration; otherwise Cast throws InvalidCastException when ToList
        /// runs.
        /// </summary>
        public void UpdateBaseParameterEnumerations(BaseParameter parameter, IList<object> enumerations)
        {
            parameter.UpdateEnumerations(enumerations.Cast<Enumeration>().ToList());
        }

        /// <summary>
        /// The parameter ends up in the reference's category, so this can move it across
        /// categories. The purge removes the source category if the move emptied it.
        /// </summary>
        public void ReorderParameter(BaseParameter parameter, BaseParameter reference, bool isAfter)
        {
            parameter.Category.Remove(parameter);

            if (isAfter)
            {
                reference.Category.InsertAfter(reference, parameter);
            }
            else
            {
                reference.Category.InsertBefore(reference, parameter);
            }

            PurgeCategories();
        }

        /// <summary>
        /// Works on a ToList snapshot, because removing from the live list while enumerating it
        /// would break the enumeration. Empty deferred categories are removed too.
        /// </summary>
        public void PurgeCategories()
        {
            foreach (Category category in Categories.Where(c => c.Count == 0).ToList())
            {
                Categories.Remove(category);
            }
        }
        #endregion

        #region InputValue

        /// <summary>
        /// Same flow as CreateBoundedParameter, but the input value goes into no category.
        /// </summary>
        public InputValue CreateBoundedInputValue(IBindable destination)
        {
            if (!CanCreateBinding(null, destination))
            {
                return null;
            }

            InputValue inputValue = (InputValue)CreateElement(typeof(InputValue), new Position(true));

            CreateBinding(inputValue, destination);

            return inputValue;
        }
        #endregion

        #region Element

        /// <summary>
        /// Brings an excluded element back at the given position. Bindings removed by
        /// ExcludeElement are not restored.
        /// </summary>
        public void UseElement(Element element, Position position)
        {
            element.Position = position;
            element.IsExcluded = false;
        }

        /// <summary>
        /// For a block, the bindings of every nested bindable are removed first, then the element's
        /// own bindings. The element stays in the template, flagged as excluded.
        /// </summary>
        public void ExcludeElement(Element element)
        {
            Block block = element as Block;

            if (block != null)
            {
                DeleteBindings(block.Collect<IBindable>());
            }

            DeleteBindings(element as IBindable);
            element.IsExcluded = true;
        }

        /// <summary>
        /// The source is removed first, so the target's position is found in the list without it.
        /// </summary>
        public void ReorderElement(Element source, Element target, bool isAfter)
        {
            Elements.Remove(source);

            if (isAfter)
            {
                Helper.InsertAfter(Elements, target, source);
            }
            else
            {
                Helper.InsertBefore(Elements, target, source);
            }
        }
        #endregion

        #region Binding

        /// <summary>
        /// Applies the single-bindable optimization to every bindable collected from the block's
        /// members.
        /// </summary>
        public void OptimizeBindings(Block block)
        {
            foreach (IBindable bindable in Helper.Collect<IBindable>(block.Members))
            {
                OptimizeBindings(bindable);
            }
        }

        /// <summary>
        /// Only the first binding whose destination is this bindable is examined. When its source
        /// is a Parameter or an InputValue that feeds exactly one binding, the source's position is
        /// reset to new Position(true), the same value bounded creation uses. A source that feeds
        /// two bindings keeps its position.
        /// </summary>
        public void OptimizeBindings(IBindable bindable)
        {
            Binding binding = Bindings.FirstOrDefault(b => b.Destination == bindable);
            if (binding != null && (binding.Source is Parameter || binding.Source is InputValue))
            {
                if (Bindings.Count(b => b.Source == binding.Source) == 1)
                {
                    ((Element)binding.Source).Position = new Position(true);
                }
            }
        }

        public void UpdateFunctionExtensions(Function function, int count)
        {
            // CollectDeleted runs the extension-count update and gathers the bindables it removed.
            // The bindings of those bindables are deleted afterwards.
            IEnumerable<IBindable> __Bindables = function.CollectDeleted<IBindable>(() =>
                                                       {
                                                           function.UpdateFunctionExtensions(count);
                                                       });
            DeleteBindings(__Bindables);
        }

        /// <summary>
        /// Always is set through dynamic, so the concrete ruleable type must expose a settable
        /// Always that accepts RuleType; otherwise the runtime binder throws. The rule table column
        /// is updated next. For included ports, "$Disable" is toggled on every call, whatever value
        /// is passed.
        /// </summary>
        public virtual void UpdateRuleableAlways(IRuleable ruleable, RuleType value)
        {
            ((dynamic)ruleable).Always = value;
            UpdateTableColumnAlways(ruleable);

            IncludedPort includedPort = ruleable as IncludedPort;
            if (includedPort != null)
            {
                SwitchIncludedPortDisable(includedPort);
            }
        }
        #endregion

        #region Includes

        /// <summary>
        /// The block is given this template as owner and the given position, then appended to
        /// Elements. Subclasses can change how the block is built by overriding CreateIncludeBlock.
        /// </summary>
        public Block CreateInclude(BaseTemplate baseTemplate, string identifier, Position position, RoleType role, Entity Aggregate = null)
        {
            Block block = CreateIncludeBlock(baseTemplate, identifier, position, role, Aggregate);
            block.Owner = this;
            block.Position = position;

            Elements.Add(block);

            return block;
        }

        /// <summary>
        /// In this class only Interface templates produce a block; any other template returns null.
        /// The identifier is the given one or, when that is null, the identifier of the interface's
        /// entry for the role. It is validated against the identifiers of the existing elements
        /// before the rule-table column is added.
        /// </summary>
        protected virtual Block CreateIncludeBlock(BaseTemplate baseTemplate, string identifier, Position position, RoleType role, Entity Aggregate = null)
        {
            Block block = null;
            Interface @interface = baseTemplate as Interface;
            if (@interface != null)
            {
                block = GenerateInclude(@interface, role, Aggregate);
                block.Identifier = Helper.GenerateOrValidateTemplateIdentifier(identifier, Helper.Identifiers(Elements), identifier ?? @interface[role].Identifier, typeof(Element).Name);
                OnIncludePortCreated((IncludedPort)block);
            }

            return block;
        }

        /// <summary>
        /// A connected member's binding is deleted before its connected state is switched.
        /// </summary>
        public void SwitchExposedPortMemberIsConnected(ExposedPortMember exposedPortMember)
        {
            if (exposedPortMember.Connected != null)
            {
                DeleteBindings(new[] { exposedPortMember.Connected });
            }

            exposedPortMember.SwitchIsConnected();
        }

        /// <summary>
        /// The order matters. Deferred sources and bindings are removed first, while the include's
        /// members can still be matched. The rule table column is removed next, and the element
        /// last.
        /// </summary>
        public void DeleteInclude(Include include)
        {
            DeleteIncludeDeferred(include.Collect<IBindable>());
            DeleteTableColumn(include);
            DeleteElement(include);
        }

        /// <summary>
        /// A snapshot is taken with ToList, because the deletions below change Bindings. For each
        /// binding touching an include member, a deferred parameter, selection or port source is
        /// deleted, an ExtendedPort destination is deleted, and then the binding itself.
        /// </summary>
        private void DeleteIncludeDeferred(IEnumerable<IBindable> bindables)
        {
            foreach (Binding binding in bindables.SelectMany(member => Bindings.Where(b => b.Match(member))).ToList())
            {
                DeferredParameter deferredParameter = binding.Source as DeferredParameter;
                if (deferredParameter != null)
                {
                    DeleteBaseParameter(deferredParameter);
                }

                DeferredSelection deferredSelection = binding.Source as DeferredSelection;
                if (deferredSelection != null)
                {
                    DeleteElement(deferredSelection);
                }

                DeferredPort deferredPort = binding.Source as DeferredPort;
                if (deferredPort != null)
                {
                    DeleteElement(deferredPort);
                }
                
                ExtendedPort extendedLatente = binding.Destination as ExtendedPort;
                if (extendedLatente != null)
                {
                    DeleteElement(extendedLatente);
                }

                DeleteBinding(binding);
            }
        }

        /// <summary>
        /// Shared hook for CreateIncludeBlock and Adopt, so each included port gets a column in the
        /// interfaces rule table.
        /// </summary>
        protected void OnIncludePortCreated(IncludedPort sender)
        {
            CreateIncludePortTableColumn(sender);
        }

        /// <summary>
        /// Virtual, so subclasses can put the column elsewhere or add more.
        /// </summary>
        protected virtual void CreateIncludePortTableColumn(IncludedPort includePort)
        {
            CreateTableColumn(InterfacesRuleTable, includePort);
        }
        #endregion

        #region Adopt

        /// <summary>
        /// When an element is adopted, an included port gets its rule-table column, and a parameter
        /// is filed into the category named by its CategoryIdentifier, which is created if missing.
        /// </summary>
        protected override void Adopt(Element element)
        {
            base.Adopt(element);

            IncludedPort includedPort = element as IncludedPort;
            if (includedPort != null)
            {
                OnIncludePortCreated(includedPort);
            }

            Parameter parameter = element as Parameter;
            if (parameter != null)
            {
                GetOrCreateCreateCategory(parameter.CategoryIdentifier).Add(parameter);
            }
        }

        /// <summary>
        /// An implicit parameter source is redirected to this template's own element with the same
        /// identifier, such as "$InstanceID", because IsAdoptable rejects implicit parameters.
        /// First throws when no such element exists.
        /// </summary>
        protected override void Adopt(Binding binding)
        {
            Parameter parameter = binding.Source as Parameter;
            if (parameter != null && parameter.IsImplicit)
            {
                binding.Source = (IBindable)Elements.First(e => e.Identifier == parameter.Identifier);
            }

            base.Adopt(binding);
        }
        #endregion

        #region Clipboard

        /// <summary>
        /// Extends the base types with Parameter, InputValue and every type the Registry reports as
        /// realizing Function.
        /// </summary>
        public override List<string> GetSupportedTypes()
        {
            List<string> __Types = base.GetSupportedTypes();
            __Types.Add(typeof(Parameter).FullName);
            __Types.Add(typeof(InputValue).FullName);
            __Types.AddRange(Registry.Realizes(typeof(Function)).Select(i => i.FullName));

            return __Types;
        }

        /// <summary>
        /// Ordinary elements are adoptable unless they are implicit parameters. Includes and
        /// included ports are adoptable only when their target or interface is a supported base
        /// template. For example, an implicit Parameter gives false.
        /// </summary>
        protected override bool IsAdoptable(Element element)
        {
            Parameter parameter = element as Parameter;
            Include include = element as Include;
            IncludedPort includedPort = element as IncludedPort;

            return ((parameter == null || !parameter.IsImplicit) && (include == null && includedPort == null))
                   || (include != null && IsSupportedBaseTemplate(include.Target))
                   || (includedPort != null && IsSupportedBaseTemplate(includedPort.Interface));
        }
        #endregion

        #region Validation

        /// <summary>
        /// Returns false here; subclasses override this to allow exclusion.
        /// </summary>
        public virtual bool CanExcludeElement(Element element)
        {
            return false;
        }

        /// <summary>
        /// Exposed nested members and exposed ports are always accepted as destinations, even with
        /// a null source, without the base checks.
        /// </summary>
        public override bool CanCreateBinding(IBindable source, IBindable destination)
        {
            if (destination is ExposedNested || destination is ExposedPort)
            {
                return true;
            }

            return base.CanCreateBinding(source, destination);
        }
        #endregion

        #region Generation

        protected static Block GenerateInclude(BaseTemplate template, Entity Aggregate = null)
        {
            return template.ToInclude(Aggregate);
        }

        /// <summary>
        /// Virtual, so subclasses can change how an interface include is built for the given role.
        /// </summary>
        protected virtual Block GenerateInclude(Interface template, RoleType role, Entity Aggregate = null)
        {
            return template.ToInclude(role, false, Aggregate);
        }

        /// <summary>
        /// Builds an Include targeting this template with up to two compartments: one for the
        /// parameters, which leaves out "$Area", and one for the included ports. A compartment that
        /// ends up with no members is deleted again. When an aggregate is supplied, auto-deferred
        /// nodes are added as well.
        /// </summary>
        public override Block ToInclude(Entity Aggregate = null)
        {
            Include __Include = new Include { Target = this };

            // Parameters
            Compartment __Parameters = __Include.CreateMember<Compartment>();
            // Parameters are collected from the categories, so the exposed order follows the
            // category order and the order within each category.
            if (!CreateIncludeMembers(__Include, __Parameters, Helper.Collect<Parameter>(Categories).Where(p => p.Identifier != "$Area")))
            {
                __Include.DeleteMember(__Parameters);
            }
            
            // External Ports
            Compartment __ExternalPorts = __Include.CreateMember<Compartment>();
            // Ports come from the columns of the interfaces rule table, so the column order sets
            // the exposed port order.
            if (!CreateIncludeMembers(__Include, __ExternalPorts, InterfacesRuleTable.Columns.Where(c => c.Member is IncludedPort).Select(c => c.Member).OfType<IncludedPort>()))
            {
                __Include.DeleteMember(__ExternalPorts);
            }

            if (Aggregate != null && __Include != null)
            {
                CreateAutoDeferredNodes(Aggregate, __Include);
            }

            return __Include;
        }

        /// <summary>
        /// The Select is lazy, so members are created only while the foreach runs. Each element is
        /// turned into a member through its ToExposed, called through dynamic, so every element
        /// must provide one that returns a Member. The result says whether the compartment received
        /// any members.
        /// </summary>
        private static bool CreateIncludeMembers(Element owner, Complex parent, IEnumerable<Element> collection)
        {
            foreach (Member member in collection.Select(exposableElement => parent.CreateMember<Member>(() => (Member)((dynamic)exposableElement).ToExposed())))
            {
                member.Owner = owner;
            }

            return parent.Members.Any();
        }
        #endregion

        #region IExternalizable
        /// <summary>
        /// Writes the base data first, then attributes and categories; Read consumes them in the
        /// same order.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write("Attributes", Attributes);
            writer.Write("Categories", Categories);
        }

        /// <summary>
        /// After loading, each element with a blank identifier gets a generated one based on its
        /// type name. The set of existing identifiers is computed again for each element, so two
        /// unnamed elements receive distinct identifiers.
        /// </summary>
        public override void Read(IReader reader)
        {
            base.Read(reader);
            Attributes = reader.ReadCollection<Attribute>("Attributes");
            Categories = reader.ReadCollection<Category>("Categories");

            foreach (Element element in Elements.Where(e => string.IsNullOrWhiteSpace(e.Identifier)))
            {
                element.Identifier = Helper.GenerateIdentifier(Helper.Identifiers(Elements), element.GetType().Name);
            }
        }
        #endregion


        #region Methods-For Configuration
        /// <summary>
        /// Creates the elements associated with the complex element, supplied on the basis of the configuration.
        /// This method also creates the appropriate binding connections
        /// </summary> 
        /// <param name="configuredElementGroupInformation">Configuration information</param>
        public void CreateElementsFromConfiguration(IList<ConfiguredElementGroupInformation> configuredElementGroupInformation)
        {
            // The position and the binding dictionary are shared by all groups. The dictionary is
            // keyed by destination pin, and the bindings it holds are only created after the loop.
            Position __Position = new Position(true);  
            Dictionary<Variable, ConfiguredElementInformation> __BindingConnectionElements = new Dictionary<Variable, ConfiguredElementInformation>();          

            foreach (ConfiguredElementGroupInformation __ConfiguredElementGroup in configuredElementGroupInformation)
            {
                // A group name must match a constituent identifier exactly; groups without a match
                // are skipped. An excluded match is brought back before it is configured.
                Constituent __BoundedElement = Elements.OfType<Constituent>().FirstOrDefault(x => x.Identifier.Equals(__ConfiguredElementGroup.Name));

                if (__BoundedElement != null)
                {
                    if (__BoundedElement.IsExcluded)
                    {
                        UseElement(__BoundedElement, __Position);
                    }

                    IEnumerable<ConfiguredElementInformation> __ConfiguredElements = __ConfiguredElementGroup.ConfiguredElements.OfType<ConfiguredElementInformation>();

                    ConfigureElements(__Position, __BindingConnectionElements, __BoundedElement, __ConfiguredElements);
                }
            }
            
            // Runs after all groups, so binding sources created by any group can be found.
            CreateBindingConnections(__BindingConnectionElements);
        }

        /// <summary>
        /// Creates the elements associated with the complex element, supplied on the basis of the configuration.
        /// This method also creates the appropriate binding connections
        /// </summary>
        /// <param name="configuredElementsInformation">Configuration information</param>
        public void CreateElementsFromConfiguration(List<BaseConfiguredElementInformation> configuredElementsInformation, FacetCommonParameter commonParameter, bool manageInterfaceHmiConnections)
        {
            // Unlike the other overload, excluded elements are not brought back here. The HMI flag
            // and the common parameter are passed on for interface entries.
            Position __Position = new Position(true);
            Dictionary<Variable, ConfiguredElementInformation> __BindingConnectionElements = new Dictionary<Variable, ConfiguredElementInformation>();

            foreach (BaseConfiguredElementInformation __ConfiguredElement in configuredElementsInformation)
            {
                Constituent __BoundedElement = Elements.OfType<Constituent>().FirstOrDefault(x => x.Identifier.Equals(__ConfiguredElement.Name));

                if (__BoundedElement != null)
                {
                    ConfigureElements(__Position, __BindingConnectionElements, __BoundedElement, __ConfiguredElement
                                                    .ConfiguredElements.OfType<ConfiguredElementInformation>(), manageInterfaceHmiConnections, commonParameter);
                }
            }

            CreateBindingConnections(__BindingConnectionElements);
        }

        /// <summary>
        /// Creates the Binding connections for pairs of ready elements on the base of the information collected from the
        /// configuration.
        /// </summary>
        /// <param name="bindingConnectionElements">
        /// Information regarding ready elements and their connections. This information is collected during the creation of the
        /// elements from the config
        /// </param>
        private void CreateBindingConnections(Dictionary<Variable, ConfiguredElementInformation> bindingConnectionElements)
        {
            // The "Source" attribute lists semicolon-separated items. Each item is either an
            // element path like "Pump1\Out" or a bare parameter identifier like "Speed". The
            // binding type stays GraphicalLine unless "BindingType" equals "Connector" exactly.
            foreach (KeyValuePair<Variable, ConfiguredElementInformation> __BindingConnection in bindingConnectionElements)
            {
                const string __Source = "Source";
                const string __BindingType = "BindingType";

                string __SourceValue = __BindingConnection.Value.Attributes[__Source];

                BindingType __BindingTypeValue = BindingType.GraphicalLine;

                if (__BindingConnection.Value.Attributes.ContainsKey(__BindingType))
                {
                    string __BindingTypeString = __BindingConnection.Value.Attributes[__BindingType];

                    __BindingTypeValue = BindingType.Connector.ToString().Equals(__BindingTypeString)
                                                        ? BindingType.Connector
                                                        : BindingType.GraphicalLine;
                }

                Variable __DestinationPin = __BindingConnection.Key;

                // RemoveEmptyEntries skips empty items, such as the gap in "A;;B".
                foreach (string __SourceItem in __SourceValue.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    const string __ElementSplitter = "\\";

                    if (__SourceItem.Contains(__ElementSplitter))
                    {
                        string[] __SplittedString = __SourceItem.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

                        // The first path segment names the element, matched exactly.
                        Element __Element = Elements.FirstOrDefault(x => x.Identifier.Equals(__SplittedString[0]));

                        Constituent __BoundedElement = __Element as Constituent;

                        if (__BoundedElement != null)
                        {
                            // Only the last segment is used as the pin name, so "A\B\C" binds pin
                            // "C" of constituent "A".
                            Variable __BoundedElementPin = __BoundedElement.Members.OfType<Variable>()
                                                                           .FirstOrDefault(
                                                                                           x =>
                                                                                           x.Identifier.Equals(__SplittedString.Last()));

                            if (__BoundedElementPin != null)
                            {
                                // An output destination pin acts as the source. A parameter or
                                // input pin is the binding's destination. Any other direction
                                // creates no binding.
                                if (__DestinationPin.Direction == DirectionType.Output)
                                {
                                    CreateBinding(__DestinationPin, __BoundedElementPin, __BindingTypeValue);
                                }
                                else if (__DestinationPin.Direction == DirectionType.Parameter ||
                                         __DestinationPin.Direction == DirectionType.Input)
                                {
                                    CreateBinding(__BoundedElementPin, __DestinationPin, __BindingTypeValue);
                                }
                            }
                            // A constituent match ends the item here, so the included-port lookup
                            // is skipped.
                            continue;
                        }

                        IncludedPort __IncludedPort = __Element as IncludedPort;

                        if (__IncludedPort != null)
                        {
                            // With more than two segments, the path after the element name is
                            // resolved as nested levels; for example, "Port1\Group\Sig" looks up
                            // ["Group", "Sig"]. With two segments, the member is found directly,
                            // ignoring case.
                            if (__SplittedString.Length > 2)
                            {
                                ExposedElementary __Pin = GetPortMemberForNestedInterface(__IncludedPort,
                                                                                          __SplittedString.Skip(1).
                                                                                           ToArray()) as ExposedElementary;

                                if (__Pin != null)
                                {
                                    CreateBindingWithInterface(__DestinationPin, __Pin, __BindingTypeValue);
                                }
                            }
                            else
                            {
                                ExposedElementary __Pin =
                                    __IncludedPort.Members.OfType<ExposedElementary>().FirstOrDefault(
                                                                                                      x =>
                                                                                                      x.Identifier.Equals(
                                                                                                                          __SplittedString
                                                                                                                              .Last(),
                                                                                                                          StringComparison.OrdinalIgnoreCase));

                                if (__Pin != null)
                                {
                                    CreateBindingWithInterface(__DestinationPin, __Pin, __BindingTypeValue);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A bare item must equal a parameter identifier exactly; if none matches,
                        // no binding is made.
                        Parameter __Parameter = Elements.OfType<Parameter>().FirstOrDefault(x => x.Identifier.Equals(__SourceItem));

                        if (__Parameter != null)
                        {
                            CreateBinding(__Parameter, __DestinationPin, __BindingTypeValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates an element or a binding connections basing on the information and position supplied.
        /// </summary>
        /// <param name="position">Position information</param>
        /// <param name="bindingConnectionElements">
        /// Information regarding pairs of ready elements and their connections.
        /// This information is collected during the creation of the elements from the config.
        /// </param>
        /// <param name="element"> element information</param>
        /// <param name="configuredElements">Configuration information</param>
        private void ConfigureElements(Position position, Dictionary<Variable, ConfiguredElementInformation> bindingConnectionElements, Constituent element, IEnumerable<ConfiguredElementInformation> configuredElements, bool manageInterfaceHmiConnections = false, FacetCommonParameter commonParameter = null)
        {
            foreach (ConfiguredElementInformation __ConfiguredElement in configuredElements)
            {
                CreateConfiguredElements(element, position, __ConfiguredElement, bindingConnectionElements, manageInterfaceHmiConnections, commonParameter);
            }
        }

        /// <summary>
        /// Configures elements basing on the configuration information and position supplied.
        /// </summary>
        /// <param name="element">Element information</param>
        /// <param name="position">Position information</param>
        /// <param name="configuredElement">Configuration information</param>
        /// <param name="bindingConnectionElements">
        /// Information related to pair of elements and their connections.
        /// This information is collected during the creation of the elements from the config
        /// </param>
        private void CreateConfiguredElements(Element element, Position position, ConfiguredElementInformation configuredElement, Dictionary<Variable, ConfiguredElementInformation> bindingConnectionElements, bool manageIntefaceHmiConnections = false, FacetCommonParameter commonParameter = null)
        {
            // Dispatches on ConnectionType. A blank type skips this entry's own handling, but its
            // children are still processed below.
            if (!string.IsNullOrWhiteSpace(configuredElement.ConnectionType))
            {
                if ((configuredElement.ConnectionType == "Interface" ||
                    configuredElement.ConnectionType == "Interface-HMI") &&
                    configuredElement.Attributes.ContainsKey("Interface") &&
                    !string.IsNullOrWhiteSpace(configuredElement.Attributes["Interface"]))
                {
                    // The "Interface" attribute must contain '('; for example, "Valve (3)" gives
                    // identifier "Valve" and version "3". The version is compared with
                    // Interface.Version.ToString() as a string.
                    string[] __Interface = configuredElement.Attributes["Interface"].Split(new[] { '(' });
                    string __InterfaceIdentifier = __Interface[0].Trim();
                    string __InterfaceVersion = __Interface[1].Split(new[] { ')' })[0];

                    // An existing included port is reused only when its identifier, interface
                    // identifier and version string all match.
                    Element __Element = Elements.FirstOrDefault(
                                                                          x =>
                                                                          x is IncludedPort &&
                                                                          x.Identifier.Equals(
                                                                                              configuredElement.
                                                                                                  Attributes["Identifier"]) &&
                                                                          ((IncludedPort)x).Interface.
                                                                                            Identifier.Equals(
                                                                                                              __InterfaceIdentifier) &&
                                                                          ((IncludedPort)x).Interface.Version.
                                                                                            ToString().Equals(__InterfaceVersion));

                    if (__Element == null)
                    {
                        // The interface is fetched from the data provider by identifier, then
                        // filtered by version string. A "Role" equal to the interface's PortA
                        // selects PortA; any other value selects PortB.
                        Interface __Interface1 = SvcExecutionContext.Current.DataProvider.Where<Interface>("Identifier = ?", new object[] { __InterfaceIdentifier })
                                                 .FirstOrDefault(
                                                                 x => x.Version.ToString().Equals(__InterfaceVersion));

                        if (__Interface1 != null)
                        {
                            __Element = CreateInclude(__Interface1, configuredElement.Attributes["Identifier"], position,
                                                      configuredElement.Attributes["Role"] == __Interface1.PortA ? RoleType.PortA : RoleType.PortB);
                        }
                    }

                    // The description is replaced only when the element already has a non-empty
                    // description and the configured description is not blank.
                    if (__Element != null && configuredElement.Attributes.ContainsKey("Description") && !string.IsNullOrEmpty(__Element.Description))
                    {
                        string __Description = configuredElement.Attributes["Description"];
                        if (!string.IsNullOrWhiteSpace(__Description))
                        {
                            __Element.Description = __Description;
                        }

                    }

                    // HMI connections are merged only for the plain "Interface" type. A key that
                    // is already present keeps its first value.
                    if (manageIntefaceHmiConnections && commonParameter != null)
                    {
                        if (configuredElement.ConnectionType.Equals("Interface"))
                        {
                            foreach (KeyValuePair<string, string> intHmiConnItem in configuredElement.InerfaceHmiConnections)
                            {
                                if (!commonParameter.InterfaceHmiConnections.ContainsKey(intHmiConnItem.Key))
                                {
                                    commonParameter.InterfaceHmiConnections.Add(intHmiConnItem.Key, intHmiConnItem.Value);
                                }  
                            }   
                        }                      
                    }

                    IncludedPort __IncludedPort = __Element as IncludedPort;

                    if (__IncludedPort != null)
                    {
                        // The "Element" attribute is a path inside the port. Several segments are
                        // resolved through nested members; a single segment is matched directly,
                        // ignoring case.
                        string[] __PortsHierarchy = configuredElement.Attributes["Element"].Split(new[] { '\\' });

                        if (__PortsHierarchy.Length > 1)
                        {
                            ExposedElementary __PortMember = GetPortMemberForNestedInterface(__IncludedPort, __PortsHierarchy) as ExposedElementary;

                            if (__PortMember != null)
                            {
                                CreateBindingWithInterface(GetVariablePin(configuredElement, element), __PortMember);
                            }
                        }
                        else
                        {
                            ExposedElementary __Pin = __IncludedPort.Members.OfType<ExposedElementary>().FirstOrDefault(
                                                                                                                        x
                                                                                                                        =>
                                                                                                                        x.
                                                                                                                            Identifier.
                                                                                                                            Equals(__PortsHierarchy
                                                                                                                                        [0],
                                                                                                                               StringComparison.OrdinalIgnoreCase));

                            if (__Pin != null)
                            {
                                CreateBindingWithInterface(GetVariablePin(configuredElement, element), __Pin);
                            }
                        }
                    }
                }
                else if (configuredElement.ConnectionType == "Parameter" && configuredElement.Attributes.ContainsKey("Identifier") &&
                    !string.IsNullOrWhiteSpace(configuredElement.Attributes["Identifier"]))
                {
                    // The pin is found by the configured Name. An existing parameter with the
                    // identifier is reused; otherwise one is created with the pin's type and
                    // setIdentifier true, so the identifier is kept as given. The default value is
                    // applied only when the parameter is created.
                    Variable __Pin = GetVariablePin(configuredElement, element);
                    if (__Pin != null)
                    {
                        Parameter __Parameter = Elements.FirstOrDefault(x => x is Parameter && x.Identifier.Equals(configuredElement.Attributes["Identifier"]))
                                              as Parameter;

                        if (__Parameter == null)
                        {
                            string __Category = string.Empty;
                            if (configuredElement.Attributes.ContainsKey("Category"))
                            {
                                __Category = configuredElement.Attributes["Category"];
                            }

                            __Parameter = CreateParameter(position, __Category, __Pin.Type, configuredElement.Attributes["Identifier"],
                                                          configuredElement.Attributes["Description"],null, false, true);
                            __Parameter.DefaultValue = configuredElement.Attributes["Default Value"];
                        }

                        if (__Parameter != null)
                        {
                            CreateBinding(__Parameter, __Pin);
                        }
                    }
                }
                else if (configuredElement.ConnectionType == "Input Value")
                {
                    // The input value is bound to the pin, then its value and description are
                    // taken from the attributes.
                    Variable __Pin = GetVariablePin(configuredElement, element);
                    if (__Pin != null)
                    {
                        // When CanCreateBinding refuses, the method returns null and no input
                        // value is configured.
                        InputValue __InputValue = CreateBoundedInputValue(__Pin);
                        if (__InputValue != null)
                        {
                            __InputValue.Value = configuredElement.Attributes["Value"];
                            __InputValue.Description = configuredElement.Attributes["Description"];
                        }
                    }
                }
                else if (configuredElement.ConnectionType == "Binding" && configuredElement.Attributes.ContainsKey("Source") &&
                    !string.IsNullOrWhiteSpace(configuredElement.Attributes["Source"]))
                {
                    // The binding is only recorded here and created later in
                    // CreateBindingConnections. If several entries target the same pin, the first
                    // one wins.
                    Variable __Pin = GetVariablePin(configuredElement, element);
                    if (__Pin != null && !bindingConnectionElements.ContainsKey(__Pin))
                    {
                        bindingConnectionElements.Add(__Pin, configuredElement);
                    }
                }
                else
                {
                    // Every other type goes to a virtual hook that does nothing in this class.
                    HandleOtherConnectionTypes(element, position, configuredElement);
                }
            }

            // Children are processed recursively against the same element and position, after this
            // entry's own handling.
            if (configuredElement.ConfiguredElements != null)
            {
                foreach (
                    ConfiguredElementInformation __ConfigurationElement in
                        configuredElement.ConfiguredElements.OfType<ConfiguredElementInformation>())
                {
                    CreateConfiguredElements(element, position, __ConfigurationElement, bindingConnectionElements, manageIntefaceHmiConnections);
                }
            }
        }

        /// <summary>
        /// Resolves a path inside an included port. Every segment except the last must name an
        /// ExposedNested level, the first taken from the port's members and the rest from nested
        /// members. The last segment must name an ExposedElementary. Matching ignores case, and
        /// once a level is missing the result stays null. A one-segment path also yields null,
        /// since there is no nested level to search.
        /// </summary>
        private ExposedPortMember GetPortMemberForNestedInterface(IncludedPort includedPort, string[] portsHierarchy)
        {
            ExposedPortMember __PortMember = null;
            bool __IsLeaf = false;

            for (int __I = 0; __I < portsHierarchy.Length; __I++)
            {
                if (__I == portsHierarchy.Length - 1)
                {
                    __PortMember = __PortMember != null
                                       ? __PortMember.Members.OfType<ExposedElementary>().FirstOrDefault(
                                                                                                         x =>
                                                                                                         x.Identifier.Equals(
                                                                                                                             portsHierarchy
                                                                                                                                 [__I],
                                                                                                                             StringComparison.
                                                                                                                                 OrdinalIgnoreCase))
                                       : null;

                    __IsLeaf = true;
                }
                else
                {
                    __PortMember = __PortMember == null
                                       ? includedPort.Members.OfType<ExposedNested>().FirstOrDefault(
                                                                                                     x =>
                                                                                                     x.Identifier.Equals(
                                                                                                                         portsHierarchy[__I],
                                                                                                                         StringComparison.
                                                                                                                             OrdinalIgnoreCase))
                                       : __PortMember != null
                                             ? __PortMember.Members.OfType<ExposedNested>().FirstOrDefault(
                                                                                                           x =>
                                                                                                           x.Identifier.Equals(
                                                                                                                               portsHierarchy
                                                                                                                                   [__I],
                                                                                                                               StringComparison
                                                                                                                                   .
                                                                                                                                   OrdinalIgnoreCase))
                                             : null;
                }
            }

            // __IsLeaf stays false only for an empty path.
            if (!__IsLeaf)
            {
                return null;
            }

            return __PortMember;
        }

        /// <summary>
        /// Extension point for connection types this class does not handle; it does nothing here.
        /// </summary>
        protected virtual void HandleOtherConnectionTypes(Element element, Position position, ConfiguredElementInformation configuredElement)
        {
        }

        /// <summary>
        /// An output exposed member is the binding's source, and an input exposed member is its
        /// destination. Any other direction creates no binding.
        /// </summary>
        protected void CreateBindingWithInterface(Variable variablePin, ExposedElementary exposedElementary, BindingType bindingType = BindingType.GraphicalLine)
        {
            if (exposedElementary.Direction == DirectionType.Output)
            {
                CreateBinding(exposedElementary, variablePin, bindingType);
            }
            else if (exposedElementary.Direction == DirectionType.Input)
            {
                CreateBinding(variablePin, exposedElementary, bindingType);
            }
        }

        /// <summary>
        /// Returns the Variable member of a constituent whose identifier equals the configured Name
        /// exactly. It returns null for any other element kind or when nothing matches.
        /// </summary>
        protected Variable GetVariablePin(ConfiguredElementInformation configuredElement, Element element)
        {
            Variable __LiftingPinInt = null;

            Constituent __BoundedElement = element as Constituent;
            if (__BoundedElement != null)
            {
                __LiftingPinInt =
                    __BoundedElement.Members.OfType<Variable>().FirstOrDefault(
                                                                               x => x.Identifier.Equals(configuredElement.Name));
            }
            return __LiftingPinInt;
        }
        #endregion
        #endregion
    }
}
