/*
 * Serves as the abstract base for persisted templates: a versioned, signed aggregate that owns
 * lists of elements, of bindings between bindable members, of rule tables and a change log. The
 * setters of the field-backed properties call OnModified only when a value changes, and the
 * constructor seeds defaults from the current session. Editing methods create, rename, reorder and
 * delete elements, bindings and table columns, removing dependent bindings and columns together
 * with the element. Copy, Paste and CloneElements move selections between templates, filtering by
 * the supported types and limits that subclasses declare. Upgrade and Replace swap included blocks
 * for other template versions and carry member state, bindings and table columns over by member
 * path.
 */
namespace JaldeMex.ProcessExpert.Templatization
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using System.Xml.XPath;

    using Data;
    using Data.Attribute;
    using Data.Externalization;
    using Core.Enums;
    using Queries;
    using FoundationEssentials.Services;
    using FoundationUtils;
    using Core.ObjectContracts;

    using NLog;

    /// <summary>
    /// Subclasses supply Dependencies and ToInclude and may override the Can, Is, supported-type,
    /// Adopt and hook methods; the base versions accept everything, declare no supported types and
    /// set no limits.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    public abstract class BaseTemplate : Entity, ITemplate, ISignable, IIdentifiable, IVersionable, ISupportedTypesProvider, ISupportedTypesLimitProvider
    {
        /// <summary>
        /// Maximum identifier length passed to the validation in UpdateElementIdentifier and
        /// UpdateParameterIdentifier; CreateElement and Adopt do not pass it.
        /// </summary>
        private const int ElementIdentifierMaxLength = 50;

        [Persistent]
        private Guid signature;

        [Persistent]
        private string identifier;

        [Persistent]
        private Version version;

        [Persistent]
        private string description;

        [Persistent]
        private StateType state;

        [Persistent]
        private ProtectionType protection;

        [Persistent]
        private bool standard;

        [Persistent]
        private bool valid;

        [Persistent]
        private string icon;

        [Persistent]
        private string author;

        [Persistent]
        private DateTime dateTime;

        [Persistent]
        private string changeDescription;

        /// <summary>
        /// Change log appended to by AddChange; each entry snapshots the version, identifier and
        /// state at the moment it is added.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Changes")]
        private References<Change> changes;

        /// <summary>
        /// IsNew can be set inside the assembly, while isModified has a private setter and changes
        /// from outside only through UpdateIsModified.
        /// </summary>
        [Persistent]
        private bool isNew;

        [Persistent]
        private bool isModified;

        /// <summary>
        /// Elements, bindings and rules are only ever assigned through their property setters, in
        /// the constructor and in Read, so these fields always hold References wrappers built by
        /// those setters.
        /// </summary>
        [Persistent]
        [DataMember(Name = "Elements")]
        private References<Element> elements;

        [Persistent]
        [DataMember(Name = "Bindings")]
        private References<Binding> bindings;

        [DataMember(Name = "Rules")]
        [Persistent]
        private References<Table> rules;

        /// <summary>
        /// Gets or sets the signature.
        /// </summary>
        /// <value>
        /// The signature.
        /// </value>
        [Persistent]
        [DataMember]
        public virtual Guid Signature
        {
            get
            {
                return this.signature;
            }

            internal set
            {
                // The setters of the backed properties follow one pattern: when the new value
                // differs, store it and call OnModified with the property name, new value and old
                // value; assigning an equal value raises nothing.
                if (!(this.signature == value))
                {
                    Guid oldValue = this.signature;
                    this.signature = value;
                    this.OnModified("Signature", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier string
        /// </summary>
        [Persistent]
        [DataMember]
        public virtual string Identifier
        {
            get
            {
                return this.identifier;
            }

            internal set
            {
                if (!(this.identifier == value))
                {
                    string oldValue = this.identifier;
                    this.identifier = value;
                    this.OnModified("Identifier", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [Persistent]
        [DataMember]
        public virtual Version Version
        {
            get
            {
                return this.version;
            }

            internal set
            {
                // Version's == operator compares component values, so assigning a new Version(1,
                // 0, 0) to a template already at 1.0.0 makes no OnModified call.
                if (!(this.version == value))
                {
                    Version oldValue = this.version;
                    this.version = value;
                    this.OnModified("Version", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the description string
        /// </summary>
        [Persistent]
        [DataMember]
        public string Description
        {
            get
            {
                return this.description;
            }

            internal set
            {
                if (!(this.description == value))
                {
                    string oldValue = this.description;
                    this.description = value;
                    this.OnModified("Description", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the StateType of the template
        /// </summary>
        [Persistent]
        [DataMember]
        public StateType State
        {
            get
            {
                return this.state;
            }

            internal set
            {
                if (this.state != value)
                {
                    StateType oldValue = this.state;
                    this.state = value;
                    this.OnModified("State", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Protection
        /// </summary>
        [Persistent]
        [DataMember]
        public ProtectionType Protection
        {
            get
            {
                return this.protection;
            }

            internal set
            {
                if (this.protection != value)
                {
                    ProtectionType oldValue = this.protection;
                    this.protection = value;
                    this.OnModified("Protection", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the template is a Standard one
        /// </summary>
        [DataMember]
        [Persistent]
        public bool Standard
        {
            get
            {
                return this.standard;
            }

            internal set
            {
                if (this.standard != value)
                {
                    bool oldValue = this.standard;
                    this.standard = value;
                    this.OnModified("Standard", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the validity of the blueprint
        /// </summary>
        [DataMember]
        [Persistent]
        public bool Valid
        {
            get
            {
                return this.valid;
            }

            internal set
            {
                if (this.valid != value)
                {
                    bool oldValue = this.valid;
                    this.valid = value;
                    this.OnModified("Valid", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the icon file name
        /// </summary>
        [DataMember]
        [Persistent]
        public string Icon
        {
            get
            {
                return this.icon;
            }

            internal set
            {
                if (!(this.icon == value))
                {
                    string oldValue = this.icon;
                    this.icon = value;
                    this.OnModified("Icon", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the author string
        /// </summary>
        [DataMember]
        [Persistent]
        public string Author
        {
            get
            {
                return this.author;
            }

            internal set
            {
                if (!(this.author == value))
                {
                    string oldValue = this.author;
                    this.author = value;
                    this.OnModified("Author", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the datetime creation information
        /// </summary>
        [Persistent]
        [DataMember]
        public DateTime DateTime
        {
            get
            {
                return this.dateTime;
            }

            internal set
            {
                if (!(this.dateTime == value))
                {
                    DateTime oldValue = this.dateTime;
                    this.dateTime = value;
                    this.OnModified("DateTime", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ChangeDescription string
        /// </summary>
        [Persistent]
        [DataMember]
        public string ChangeDescription
        {
            get
            {
                return this.changeDescription;
            }

            internal set
            {
                if (!(this.changeDescription == value))
                {
                    string oldValue = this.changeDescription;
                    this.changeDescription = value;
                    this.OnModified("ChangeDescription", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of change logs concerning a template
        /// </summary>
        [Persistent]
        public IList<Change> Changes
        {
            get
            {
                return this.changes;
            }

            internal set
            {
                // The comparison is by reference: passing the list instance already held does
                // nothing, while any other list, even with equal contents, is wrapped into a new
                // References built with this template and the property name.
                if (this.changes != value)
                {
                    IList<Change> oldValue = this.changes;
                    this.changes = new References<Change>(value, this, "Changes", false);
                    this.OnModified("Changes", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the blueprint is new recently
        /// </summary>
        [DataMember]
        [Persistent]
        public bool IsNew
        {
            get
            {
                return this.isNew;
            }

            internal set
            {
                if (this.isNew != value)
                {
                    bool oldValue = this.isNew;
                    this.isNew = value;
                    this.OnModified("IsNew", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the blueprint is new recently
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsModified
        {
            get
            {
                return this.isModified;
            }

            private set
            {
                if (this.isModified != value)
                {
                    bool oldValue = this.isModified;
                    this.isModified = value;
                    this.OnModified("IsModified", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of elements
        /// </summary>
        /// <value>
        /// The elements.
        /// </value>
        [Persistent]
        public IList<Element> Elements
        {
            get
            {
                return this.elements;
            }

            internal set
            {
                if (this.elements != value)
                {
                    IList<Element> oldValue = this.elements;
                    this.elements = new References<Element>(value, this, "Elements", false);
                    this.OnModified("Elements", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of Bindings
        /// </summary>
        /// <value>
        /// The bindings.
        /// </value>
        [Persistent]
        public IList<Binding> Bindings
        {
            get
            {
                return this.bindings;
            }

            internal set
            {
                if (this.bindings != value)
                {
                    IList<Binding> oldValue = this.bindings;
                    this.bindings = new References<Binding>(value, this, "Bindings", false);
                    this.OnModified("Bindings", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of rules
        /// </summary>
        /// <value>
        /// The rules.
        /// </value>
        [Persistent]
        public IList<Table> Rules
        {
            get
            {
                return this.rules;
            }

            internal set
            {
                if (this.rules != value)
                {
                    IList<Table> oldValue = this.rules;
                    this.rules = new References<Table>(value, this, "Rules", false);
                    this.OnModified("Rules", value, oldValue, true);
                }
            }
        }

        /// <summary>
        /// Gets the dependencies
        /// </summary>
        public abstract IList<BaseTemplate> Dependencies { get; }

        /// <summary>
        /// Defaults go through the property setters, so each one that moves a field off its default
        /// calls OnModified; Standard = false meets an already-false field and raises nothing. The
        /// identifier starts as the runtime type name, so a subclass named Foo starts as Foo, and
        /// Author reads the display name of the current session user, which needs
        /// SvcExecutionContext.Current to carry a session.
        /// </summary>
        protected internal BaseTemplate()
        {
            this.Identifier = this.GetType().Name;
            this.Version = new Version(1, 0, 0);
            this.Signature = Guid.NewGuid();
            this.Valid = true;
            this.Standard = false;
            this.Protection = ProtectionType.Unprotected;
            this.State = StateType.NotApproved;
            this.Author = SvcExecutionContext.Current.Info.Session.User.DisplayName;
            this.DateTime = DateTime.Now;

            // Invariant culture keeps the date text independent of the user's locale; DateTime.Now
            // is read again here, separately from the DateTime property above.
            this.ChangeDescription = string.Format(System.Globalization.CultureInfo.InvariantCulture, "Created : {0} ", DateTime.Now);

            this.Changes = new List<Change>();
            this.Elements = new List<Element>();
            this.Bindings = new List<Binding>();
            this.Rules = new List<Table>();
        }

        /// <summary>
        /// Every name must appear in GetSupportedTypes. An empty list is accepted, and with the
        /// base GetSupportedTypes, which returns an empty list, any non-empty list is refused.
        /// </summary>
        public virtual bool CanPaste(List<string> elements)
        {
            List<string> supportedTypes = GetSupportedTypes();
            return elements.All(item => supportedTypes.Contains(item));
        }

        /// <summary>
        /// Builds the block that stands for this template inside another one; Replace calls it with
        /// null for Aggregate.
        /// </summary>
        public abstract Block ToInclude(Entity Aggregate = null);

        /// <summary>
        /// Deletes rule tables first, then bindings, then elements, and only then evicts this
        /// template; the lists themselves are not cleared here.
        /// </summary>
        public virtual void Delete()
        {
            this.Rules.ForEach(rule => rule.Delete());
            this.Bindings.ForEach(binding => binding.Delete());
            this.Elements.ForEach(element => element.Delete());
            Evict();
        }

        /// <summary>
        /// Removal runs as a DeleteElement command with this template as aggregate rather than
        /// through DeleteElement below; Replace uses it to drop the block being replaced.
        /// </summary>
        internal void Delete(Element element)
        {
            new Commands.Generic.DeleteElement
            {
                Aggregate = this,
                Target = element
            }.Execute();
        }

        protected T CreateElement<T>(Position position) where T : Element
        {
            return (T)CreateElement(typeof(T), position);
        }

        /// <summary>
        /// The typed and string-named overloads all end in CreateElement(Type, Position, string);
        /// the string form resolves the type name through Registry.GetType, and the shorter
        /// overloads pass null as the requested identifier.
        /// </summary>
        public Element CreateElement(string type, Position position, string identifier)
        {
            return CreateElement(Registry.GetType(type), position, identifier);
        }

        public Element CreateElement(string type, Position position)
        {
            return CreateElement(type, position, null);
        }

        public Element CreateElement(Type type, Position position)
        {
            return CreateElement(type, position, null);
        }

        /// <summary>
        /// Creates the element.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="position">The position.</param>
        /// <param name="identifier">unique identifier</param>
        /// <returns>The <see cref="Element" />. Created element</returns>
        public Element CreateElement(Type type, Position position, string identifier)
        {
            // The true argument lets Activator use a non-public parameterless constructor. The
            // identifier is computed before the element is added, so the set of taken identifiers
            // does not include the new element; the helper also gets the type name as the base
            // name and the element's underscore rule.
            Element element = (Element)Activator.CreateInstance(type, true);
            element.Owner = this;
            element.Position = position;
            element.Identifier = Helper.GenerateOrValidateIdentifier(
                identifier,
                Helper.Identifiers(this.Elements),
                type.Name,
                element.IsUnderscoreAllowed);
            this.Elements.Add(element);
            return element;
        }

        /// <summary>
        /// Places the element at new Position(true) instead of a caller-supplied position.
        /// </summary>
        protected T CreateElement<T>(string identifier) where T : Element, IIdentifiable
        {
            return (T)CreateElement(typeof(T), new Position(true), identifier);
        }

        /// <summary>
        /// The identifier produced by CreateElement is then overwritten by the caller's value
        /// directly.
        /// </summary>
        protected T CreateElement<T>(Position position, string identifier) where T : Element, IIdentifiable
        {
            T element = (T)CreateElement(typeof(T), position);
            element.Identifier = identifier;
            return element;
        }

        /// <summary>
        /// Validation runs against the identifiers of every other element, so keeping the element's
        /// current identifier is not a clash; the identifier is assigned only after the validation
        /// call returns.
        /// </summary>
        protected void UpdateElementIdentifier(Element element, string identifier)
        {
            Helper.ValidateTemplateElementIdentifier(
                ElementIdentifierMaxLength,
                identifier,
                Helper.IdentifiersExcept(this.Elements, element),
                typeof(Element).Name,
                element.IsUnderscoreAllowed);
            element.Identifier = identifier;
        }

        /// <summary>
        /// Same steps as UpdateElementIdentifier, but validated under the Parameter type name and
        /// with underscores disallowed whatever the element itself permits.
        /// </summary>
        protected void UpdateParameterIdentifier(Element parameter, string identifier)
        {
            Helper.ValidateTemplateElementIdentifier(
                ElementIdentifierMaxLength,
                identifier,
                Helper.IdentifiersExcept(this.Elements, parameter),
                typeof(Parameter).Name,
                false);

            parameter.Identifier = identifier;
        }

        /// <summary>
        /// When target and reference are the same member nothing moves and OnReorderedBlockMember
        /// is not called; otherwise target goes after or before reference in block.Members and the
        /// hook runs once.
        /// </summary>
        public void ReorderBlockMember(Block block, Member target, Member reference, bool isAfter)
        {
            if (target != reference)
            {
                if (isAfter)
                {
                    Helper.MoveAfter(block.Members, reference, target);
                }
                else
                {
                    Helper.MoveBefore(block.Members, reference, target);
                }

                this.OnReorderedBlockMember(block, target);
            }
        }

        protected virtual void OnReorderedBlockMember(Block block, Member target)
        {
        }

        /// <summary>
        /// All stops at the first element CanDeleteElement rejects, and an empty sequence yields
        /// true; the base CanDeleteElement accepts every element.
        /// </summary>
        public bool CanDeleteElements(IEnumerable<Element> elements)
        {
            return elements.All(this.CanDeleteElement);
        }

        protected virtual bool CanDeleteElement(Element element)
        {
            return true;
        }

        /// <summary>
        /// Order: columns of a ruleable element are removed from every rule table first, then the
        /// element leaves Elements and is deleted, and finally the bindings that match it are
        /// deleted.
        /// </summary>
        public virtual void DeleteElement(Element element)
        {
            IRuleable ruleable = element as IRuleable;
            if (ruleable != null)
            {
                this.DeleteTableColumn(ruleable);
            }

            this.Elements.Remove(element);
            element.Delete();
            this.DeleteBindings(element as IBindable);
        }

        /// <summary>
        /// Bindings of every bindable collected inside the block go first; DeleteElement then also
        /// deletes the bindings of the block itself.
        /// </summary>
        public void DeleteBlock(Block block)
        {
            this.DeleteBindings(block.Collect<IBindable>());
            this.DeleteElement(block);
        }

        public Binding CreateBinding(IBindable source, IBindable destination, BindingType bindingType = BindingType.GraphicalLine)
        {
            IBindable actualSource = source;
            IBindable actualDestination = destination;
            Binding created = null;
            // Unless the source is an ExposedNested or ExposedPort, the ends are swapped for In to
            // Out, In to InOut and InOut to Out, so the stored Source is the outgoing side. For
            // example, dragging from an In member to an Out member gives a binding whose Source is
            // the Out member.
            if (!(source is ExposedNested) && !(source is ExposedPort))
            {
                if ((source.Direction == DirectionType.TheIn && destination.Direction == DirectionType.Out)
                    ||
                    (source.Direction == DirectionType.TheIn && destination.Direction == DirectionType.InOut)
                    ||
                    (source.Direction == DirectionType.InOut && destination.Direction == DirectionType.Out))
                {
                    actualSource = destination;
                    actualDestination = source;
                }
            }

            // When CanCreateBinding refuses the pair nothing is added and null is returned.
            if (this.CanCreateBinding(actualSource, actualDestination))
            {
                created = new Binding
                {
                    Source = actualSource,
                    Destination = actualDestination,
                    BindingType = bindingType
                };

                this.Bindings.Add(created);
            }

            return created;
        }

        public virtual bool CanDeleteBinding(Binding binding)
        {
            return true;
        }

        /// <summary>
        /// Removes the binding from Bindings before calling Delete on it.
        /// </summary>
        public virtual void DeleteBinding(Binding binding)
        {
            this.Bindings.Remove(binding);
            binding.Delete();
        }

        public void DeleteBindings(IEnumerable<Binding> bindings)
        {
            // ToList snapshots the sequence first: callers pass lazy Where queries over
            // this.Bindings, which DeleteBinding changes, so enumerating them directly would read
            // the collection while it is being modified.
            foreach (Binding binding in bindings.ToList())
            {
                this.DeleteBinding(binding);
            }
        }

        public void DeleteBindings(IBindable bindable)
        {
            this.DeleteBindings(this.Bindings.Where(b => b.Match(bindable)));
        }

        public void DeleteBindings(IEnumerable<IBindable> bindables)
        {
            this.DeleteBindings(bindables.SelectMany(member => this.Bindings.Where(b => b.Match(member))));
        }

        /// <summary>
        /// Defers to the block's own CanDeleteMember; overrides can add template-level checks.
        /// </summary>
        public virtual bool CanDeleteBlockMember(Block block, Member member)
        {
            return block.CanDeleteMember(member);
        }

        /// <summary>
        /// Bindings of the member are deleted first, while the member still belongs to the block.
        /// </summary>
        public virtual void DeleteBlockMember(Block block, Member member)
        {
            this.DeleteBindings(member as IBindable);
            block.DeleteMember(member);
        }

        public Row CreateTableRule(Table table)
        {
            return table.CreateRow();
        }

        protected Column CreateTableColumn(Table table, IRuleable ruleable)
        {
            return table.CreateColumn(ruleable);
        }

        protected Column CreateTableColumn(Table table, IRuleable ruleable, Column reference, bool isAfter)
        {
            return table.CreateColumn(ruleable, reference, isAfter);
        }

        public void UpdateTableRowIdentifier(Table table, Row row, string identifier)
        {
            table.UpdateRowIdentifier(row, identifier);
        }

        /// <summary>
        /// Only a ruleable whose Always is DefaultNO pushes DefaultNO into its column in every rule
        /// table; any other Always value leaves the columns as they are.
        /// </summary>
        protected void UpdateTableColumnAlways(IRuleable ruleable)
        {
            if (ruleable.Always == RuleType.DefaultNO)
            {
                this.UpdateTableColumnValue(ruleable, RuleType.DefaultNO);
            }
        }

        private void UpdateTableColumnValue(IRuleable ruleable, RuleType value)
        {
            foreach (Table table in this.Rules)
            {
                // The Table indexer yields null for a table with no column for this ruleable, and
                // such tables are skipped.
                Column column = table[ruleable];
                if (column != null)
                {
                    table.UpdateColumnValue(column, value);
                }
            }
        }

        /// <summary>
        /// isAfter chooses between MoveColumnAfter and MoveColumnBefore relative to reference.
        /// </summary>
        public virtual void ReorderColumn(Table table, Column column, Column reference, bool isAfter)
        {
            if (isAfter)
            {
                table.MoveColumnAfter(reference, column);
            }
            else
            {
                table.MoveColumnBefore(reference, column);
            }
        }

        /// <summary>
        /// Removes the ruleable's column from each rule table that has one; tables without it are
        /// left untouched.
        /// </summary>
        public void DeleteTableColumn(IRuleable ruleable)
        {
            foreach (Table table in this.Rules)
            {
                Column column = table[ruleable];
                if (column != null)
                {
                    table.DeleteColumn(column);
                }
            }
        }

        public void DeleteTableRow(Table table, Row row)
        {
            table.DeleteRow(row);
        }

        /// <summary>
        /// Trace: selecting block A with member a1 and block B with member b1, with bindings a1 to
        /// b1 and a1 to c1 where c1 sits in an unselected block C, gives copyables A and B,
        /// bindables A, a1, B and b1, and keeps only the binding a1 to b1, since both of its ends
        /// must be among the copied bindables.
        /// </summary>
        public CopyResult Copy(List<object> targets, XElement graphicalCatalog)
        {
            // get block members of selected targets
            var all = targets.OfType<Block>().Aggregate(targets, (current, target) => current.Union(target.Collect<IBindable>()).ToList());

            // get copyable object limiting to template objects support
            var copyables = targets.Where(t => this.IsCopyable(t, all)).ToList();

            // get block members of selected copyables
            var bindables = copyables.OfType<Block>().Aggregate(copyables, (current, target) => current.Union(target.Collect<IBindable>()).ToList());

            // And get all binding between the block members
            var bindings = this.Bindings.Where(b => bindables.Contains(b.Source) && bindables.Contains(b.Destination));

            // The element objects placed in Data below have already received their catalog X and Y
            // here.
            this.OnCopyFinished(copyables, graphicalCatalog);
            // Every copyable must be an Entity, because Cast<Entity> throws InvalidCastException
            // on anything else; this template's Key travels as Aggregate.
            return new CopyResult
            {
                Aggregate = Key,
                Data = copyables.Cast<Entity>().Union(bindings).ToList()
            };
        }

        /// <summary>
        /// Called when Copy has finished
        /// </summary>
        /// <param name="copyables">The copyables.</param>
        protected virtual void OnCopyFinished(IEnumerable<object> copyables, XElement catalog)
        {
            // The catalog must hold Elements/Element entries with ID, X and Y attributes; First
            // throws InvalidOperationException when an auto-positioned element's Key has no entry.
            List<XElement> elementEntries = catalog.XPathSelectElements("Elements/Element").ToList<XElement>();

            // extract X,Y from catalog to align copied elements with selection root
            foreach (var copiable in copyables.OfType<Element>().Where(e => e.Position.Auto))
            {
                // copiable.ID == Element.ID, so many catalog entries may point to the same graphical element
                // but only elements created on the fly will appear as many times as catalog entries
                XElement element = elementEntries.First(e => e.Attribute("ID").Value == copiable.Key.ToString(CultureInfo.InvariantCulture));
                // Auto, X and Y stored here are read back by RefineAdoptables during Paste to
                // rebuild Position.
                copiable.Auto = true;
                copiable.X = Value.Parse<Double>(element.Attribute("X").Value);
                copiable.Y = Value.Parse<Double>(element.Attribute("Y").Value);
            }
        }

        /// <summary>
        /// Flow: keep elements IsAdoptable accepts, drop those over type limits or unsupported, let
        /// RefineAdoptables set positions, delete every pasted element not kept, then rename, shift
        /// and adopt the kept elements, adopt all pasted bindings, run AdoptFinished and finally
        /// prune bindings whose ends were dropped. Returns the adopted elements and bindings.
        /// </summary>
        public virtual IEnumerable Paste(CopyResult data, Position position, Position offset)
        {
            var adoptables = data.Data.OfType<Element>().Where(this.IsAdoptable).ToList();

            // Validate max element counts
            var nIncompatibleElements = RemoveIncompatibleElements(adoptables);

            // RemoveIncompatibleElements has already shrunk adoptables in place, so the deletion
            // loop below also deletes the elements it dropped.
            this.RefineAdoptables(adoptables);

            // Delete any pasted objects that cannot be adopted.
            foreach (var entity in data.Data.OfType<Element>().Except(adoptables))
            {
                entity.Delete();
            }

            // If provided with an offset, use it.
            // Or compute what could have been how far the regrouped entities move when they are rationalized around the last clicked position
            var regroup = offset.IsEmpty() ? adoptables : data.Data.OfType<Element>();

            var nw = Position.GetLeftTopCorner(regroup.Select(e => e.Position));

            // Example: with no clicked position (NaN), a top-left corner at (100, 40) and an
            // offset of (0, 0), the target is (160, 100) and delta is (160, 100) - (0, 0) - (100,
            // 40) = (60, 60), moving the group 60 right and 60 down. With a clicked position, the
            // shifted corner lands at that position minus the offset.
            var delta = (position != Position.NaN ? position : new Position(nw.X + 60.0D, nw.Y + 60.0D)) - offset - nw;
            // Rename receives the identifiers already in Elements and runs before Shift and Adopt,
            // so the pasted elements are renamed before any of them joins the list.
            this.Adopt(Helper.Shift(Helper.Rename(adoptables, Helper.Identifiers(this.Elements).ToList()), delta));
            // Bindings are adopted unfiltered; those whose ends were dropped are pruned below only
            // when at least one element was removed as incompatible.
            this.Adopt(data.Data.OfType<Binding>());

            var adoptedEntities = adoptables.Cast<object>().Union(data.Data.OfType<Binding>()).ToList();
            this.AdoptFinished(adoptedEntities, delta);

            if (nIncompatibleElements > 0)
            {
                this.RemoveInvalidBindings(adoptedEntities);
            }

            return adoptedEntities;
        }

        private void RemoveInvalidBindings(List<object> adoptedEntities)
        {
            // Bindables are collected from the adopted elements and their sub objects; each
            // adopted binding with an end outside that set is deleted and removed from the list.
            // FindAll builds a separate list before the loop, so removing from adoptedEntities
            // inside it does not disturb the iteration.
            if (adoptedEntities.Count > 0)
            {
                // Get list of successfully adopted Child objects, which may have sub objects
                IEnumerable<IBindable> bindables = Helper.Collect<IBindable>(adoptedEntities.FindAll(e => e is Element).Select(e => (Element)e));

                // If IBindable object not adopted successfully, drop associated invalid Binding object.
                adoptedEntities.FindAll(e => e is Binding).Select(b => (Binding)b).ForEach(b =>
                {
                    if (!bindables.Contains(b.Source) || !bindables.Contains(b.Destination))
                    {
                        this.DeleteBinding(b);
                        adoptedEntities.Remove(b);
                    }
                });
            }
        }

        /// <summary>
        /// Counts start from the elements already in this template, keyed by full type name. Trace
        /// with a limit of 2 for type T, one T present and three T pasted: the first passes (2 &gt;
        /// 1, count becomes 2), the next two fail (2 &gt; 2 is false) and are reported once as T
        /// (max:2), and the method returns 2. An unsupported element is dropped only when it is a
        /// Constituent; other unsupported elements are kept.
        /// </summary>
        private int RemoveIncompatibleElements(List<Element> adoptables)
        {
            List<Element> filteredAdoptables = new List<Element>();

            Dictionary<string, int> elementCounts = GetElementTypeCounts();

            List<ObjectLimit> objectLimits = GetSupportedTypesLimit();

            List<string> supportedElements = GetSupportedTypes();

            List<string> excludedElementTypes = new List<string>();
            List<string> unsupportedElementTypes = new List<string>();

            foreach (var adoptable in adoptables)
            {
                string adoptableTemplateName = adoptable.GetType().FullName;

                // supported element to be mounted in the template
                if (supportedElements.Contains(adoptableTemplateName))
                {
                    ObjectLimit supportedLimit = objectLimits.Find(objLimit => adoptableTemplateName == objLimit.Template);

                    if (supportedLimit == null)
                    {
                        filteredAdoptables.Add(adoptable);
                    }
                    else
                    {
                        if (!elementCounts.ContainsKey(supportedLimit.Template))
                        {
                            // first element
                            filteredAdoptables.Add(adoptable);
                            elementCounts.Add(supportedLimit.Template, 1);
                        }
                        else if (supportedLimit.Count > elementCounts[supportedLimit.Template])
                        {
                            // limit not reached
                            filteredAdoptables.Add(adoptable);
                            elementCounts[supportedLimit.Template] += 1;
                        }
                        else
                        {
                            string name = adoptable.GetType().Name;
                            string info = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} (max:{1})", name, supportedLimit.Count);
                            if (!excludedElementTypes.Contains(info))
                            {
                                excludedElementTypes.Add(info);
                            }
                        }
                    }
                }
                else if (adoptable is Constituent)
                {
                    string name = adoptable.GetType().Name;
                    if (!unsupportedElementTypes.Contains(name))
                    {
                        unsupportedElementTypes.Add(name);
                    }
                }
                else
                {
                    filteredAdoptables.Add(adoptable);
                }
            }

            // RemoveAll edits the caller's list in place and returns the number removed, which
            // Paste uses to decide whether to prune bindings.
            int nIncompatibleElements = adoptables.RemoveAll(a => !filteredAdoptables.Contains(a));

            NotifyExcludedElements(excludedElementTypes, unsupportedElementTypes);

            return nIncompatibleElements;
        }

        /// <summary>
        /// Limit overflows and unsupported Constituent types are reported separately, each under
        /// its own resource message.
        /// </summary>
        private void NotifyExcludedElements(List<string> elementTypesLimits, List<string> unsupportedElementTypes)
        {
            this.NotifyExcludedElements(elementTypesLimits, Resources.Resources.ElementCountExceededPasteMsg);
            this.NotifyExcludedElements(unsupportedElementTypes, Resources.Resources.IncompatibleElementPasteMsg);
        }

        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        private void NotifyExcludedElements(List<string> excludedElementTypes, string message)
        {
            // A null list makes the ?. yield null and the comparison false, so nothing is
            // reported; otherwise the comma-joined names are the format argument to the resource
            // message, which goes to the trace log and to the audit trail as an informational
            // event.
            if (excludedElementTypes?.Count > 0)
            {
                string errorElements = string.Join(",", excludedElementTypes.ToArray());
                string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, message, errorElements);
                SvcExecutionContext.Current.ServiceHub.Logger.Log(LogLevel.Trace, msg);
                SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, msg);
            }
        }

        /// <summary>
        /// Example: two elements of type A and one of type B give A mapped to 2 and B to 1, keyed
        /// by full type name so types with the same short name stay apart.
        /// </summary>
        private Dictionary<string, int> GetElementTypeCounts()
        {
            Dictionary<string, int> elementCounts = new Dictionary<string, int>();
            foreach (var element in this.Elements)
            {
                string elementFullName = element.GetType().FullName;
                if (elementCounts.ContainsKey(elementFullName))
                {
                    elementCounts[elementFullName] += 1;
                }
                else
                {
                    elementCounts.Add(elementFullName, 1);
                }
            }

            return elementCounts;
        }

        /// <summary>
        /// Auto elements get a Position built from the X and Y that OnCopyFinished took from the
        /// graphical catalog, before Paste computes the top-left corner and shifts them.
        /// </summary>
        protected virtual void RefineAdoptables(List<Element> adopted)
        {
            foreach (var a in adopted.Where(e => e.Auto))
            {
                a.Position = new Position(a.X, a.Y);
            }
        }

        /// <summary>
        /// Called when AdoptFinished
        /// </summary>
        /// <param name="adoptedEntities">The adopted entities.</param>
        /// <param name="offset">The offset.</param>
        protected virtual void AdoptFinished(List<object> adoptedEntities, Position offset)
        {
            // Only auto-positioned adopted elements that end up with at least one binding in this
            // template get new Position(true); unbound auto elements keep the position set during
            // Paste.
            foreach (var element in adoptedEntities.OfType<Element>().Where(e => e.Auto).Select(element => new
            {
                element,
                bindings = this.Bindings.Where(b => b.Match((IBindable)element))
            }).Where(a => a.bindings.Any()).Select(a => a.element))
            {
                // checking connection
                element.Position = new Position(true);
            }
        }

        public IEnumerable CloneElements(List<object> targets, Position position, Position offset, XElement graphicalCatalog)
        {
            // The Copy command serializes the selection to a string that is deserialized into a
            // CopyResult, so Paste adopts new instances built from that string while the originals
            // stay where they are.
            string data = new Copy { Aggregate = this, AllTargets = targets, GraphicalCatalog = graphicalCatalog }.Handle();
            return this.Paste(Helper.Deserialize<CopyResult>(data), position, offset);
        }

        /// <summary>
        /// Each element passes through the virtual Adopt(Element), which subclasses may override;
        /// bindings likewise go through Adopt(Binding).
        /// </summary>
        private void Adopt(IEnumerable<Element> targets)
        {
            foreach (Element target in targets)
            {
                this.Adopt(target);
            }
        }

        protected virtual void Adopt(Element element)
        {
            string id = Helper.GenerateOrValidateIdentifier(element.Identifier, Helper.Identifiers(this.Elements), element.GetType().Name, false);
            element.Owner = this;
            this.Elements.Add(element);
        }

        private void Adopt(IEnumerable<Binding> bindings)
        {
            foreach (Binding binding in bindings)
            {
                this.Adopt(binding);
            }
        }

        protected virtual void Adopt(Binding binding)
        {
            this.Bindings.Add(binding);
        }

        /// <summary>
        /// Captures the template's Version, Identifier and State at call time; User comes from
        /// ToString of the session user, whereas the constructor's Author uses DisplayName.
        /// </summary>
        public void AddChange(string action, string description)
        {
            Change change = new Change
            {
                Action = action,
                Version = this.Version,
                Identifier = this.Identifier,
                State = this.State,
                DateTime = DateTime.Now,
                User = SvcExecutionContext.Current.Info.Session.User.ToString(),
                Description = description
            };

            this.Changes.Add(change);
        }

        /// <summary>
        /// The only way from outside the class to change IsModified, whose setter is private.
        /// </summary>
        public void UpdateIsModified(bool value)
        {
            this.IsModified = value;
        }

        /// <summary>
        /// An Include is upgraded to the latest template when reference is null and replaced by
        /// reference otherwise; an IncludedPort does the same, taking from reference, cast to
        /// Interface, the port for roleType; any other target goes to CreateElementListForUpdate.
        /// The result holds the bindings lost by the replacement, an empty list when nothing was
        /// swapped, or null when no case applied.
        /// </summary>
        public IEnumerable<Binding> UpdateElement(
            object target,
            BaseTemplate reference,
            RoleType roleType,
            bool isAutoDeferred = false,
            bool isFolderTemplatesUpdate = false)
        {
            IEnumerable<Binding> result = null;

            Include include = target as Include;
            if (include != null)
            {
                result = reference == null
                    ? Upgrade(include, isAutoDeferred, isFolderTemplatesUpdate)
                    : Replace(include, reference, isAutoDeferred, isFolderTemplatesUpdate);
            }
            else
            {
                IncludedPort includedPort = target as IncludedPort;
                if (includedPort != null)
                {
                    result = reference == null
                    ? Upgrade(includedPort, isAutoDeferred, isFolderTemplatesUpdate)
                    : Replace(includedPort, ((Interface)reference)[roleType], isAutoDeferred, isFolderTemplatesUpdate);
                }
                else
                {
                    result = this.CreateElementListForUpdate(target, reference, roleType);
                }
            }

            return result;
        }

        /// <summary>
        /// Acts only when the target is a Nested, this template is an Interface, some binding
        /// touches a member with the nested's identifier and both sides A and B hold a Nested with
        /// that identifier; otherwise null. Binding ends are cast to Member, so every binding's
        /// ends must be Members.
        /// </summary>
        private IEnumerable<Binding> CreateElementListForUpdate(object target, BaseTemplate reference, RoleType roleType)
        {
            IEnumerable<Binding> result = null;
            var nested = target as Nested;
            var iotuneoTemplate = this as Interface;
            if (nested != null && iotuneoTemplate != null)
            {
                var bindingPredicate = new Predicate<Binding>(binding => ((Member)binding.Source).Identifier == nested.Identifier || ((Member)binding.Destination).Identifier == nested.Identifier);
                var binding = iotuneoTemplate.Bindings.ToList().Find(bindingPredicate);
                var sourceNested = iotuneoTemplate.A.Members.OfType<Nested>().FirstOrDefault(a => a.Identifier == nested.Identifier);
                var destinationNested = iotuneoTemplate.B.Members.OfType<Nested>().FirstOrDefault(a => a.Identifier == nested.Identifier);
                if (binding != null && sourceNested != null && destinationNested != null)
                {
                    if (reference == null)
                    {
                        iotuneoTemplate.Upgrade(sourceNested);
                        iotuneoTemplate.Upgrade(destinationNested);
                    }
                    else
                    {
                        RoleType newSourceRole = sourceNested.Role;
                        RoleType newDestinationRole = destinationNested.Role;
                        // Roles are swapped when the source-side nested does not play roleType:
                        // with source role R1, destination role R2 and roleType R2, the source is
                        // replaced by the reference's member for R2 and the destination by its
                        // member for R1.
                        if (sourceNested.Role != roleType)
                        {
                            newSourceRole = destinationNested.Role;
                            newDestinationRole = sourceNested.Role;
                        }

                        Interface.Replace(sourceNested, ((Interface)reference)[newSourceRole]);
                        Interface.Replace(destinationNested, ((Interface)reference)[newDestinationRole]);
                    }

                    // The existing binding is marked Updated rather than rebuilt, and the empty
                    // list signals that no bindings were lost.
                    binding.EntityState = EntityState.Updated;
                    result = new List<Binding>();
                }
            }

            return result;
        }

        internal IEnumerable<Binding> Upgrade(
            IncludedPort block,
            bool isAutoDeferred,
          bool isTemplateUpdate,
          bool isFolderTemplatesUpdate = false)
        {
            // Looks up the latest Interface by the identifier of the port target's interface and
            // replaces the port with that interface's port for the same role.
            Interface latest = Domain.GetLatestInterface(block.Target.Interface.Identifier);
            return this.Replace(block, latest[block.Target.Role], isTemplateUpdate, isFolderTemplatesUpdate);
        }

        internal IEnumerable<Binding> Replace(
            BasePort block,
            Port template,
            bool isTemplateUpdate = false,
            bool isAutoDeferred = false,
            bool isFolderTemplatesUpdate = false)
        {
            IEnumerable<Binding> result = null;

            // No replacement when the block already originates from the given port or is an
            // ExtendedPort; the empty list then means no bindings were lost.
            if (block.Origin == template || block is ExtendedPort)
            {
                result = new List<Binding>();
            }
            else
            {
                // The new IncludedPort takes over identifier, description, position, filter flags,
                // Always and LeftRight from the old one; Replace(Block, Block) then carries over
                // member state, bindings and columns.
                IncludedPort includedPort = template.ToInclude(null);
                includedPort.Identifier = block.Identifier;
                includedPort.Description = block.Description;
                includedPort.Position = block.Position;
                includedPort.IsExcluded = block.IsExcluded;
                includedPort.IsSelectedFiltered = block.IsSelectedFiltered;
                includedPort.IsUnboundFiltered = block.IsUnboundFiltered;
                includedPort.IsDeferredFiltered = block.IsDeferredFiltered;
                includedPort.Always = block.Always;
                includedPort.LeftRight = block.LeftRight;
                result = this.Replace((Block)block, (Block)includedPort);
            }

            return result;
        }

        internal IEnumerable<Binding> Upgrade(
                Include block,
                bool isAutoDeferred,
                bool isTemplateUpdate,
                bool isFolderTemplatesUpdate = false)
        {
            // Resolves the latest Template by the included target's identifier.
            Template latest = Domain.GetLatestTemplate(block.Target.Identifier);
            return this.Replace(block, latest, isTemplateUpdate, isAutoDeferred, isFolderTemplatesUpdate);
        }

        internal IEnumerable<Binding> Replace(
              Include block,
              BaseTemplate template,
            bool isTemplateUpdate = false,
              bool isAutoDeferred = false,
              bool isFolderTemplatesUpdate = false)
        {
            IEnumerable<Binding> result = null;

            // Same short-cut as the port version: a block that already originates from the
            // template is left alone and an empty list is returned.
            if (block.Origin == template)
            {
                result = new List<Binding>();
            }
            else
            {
                // Copies identifier, description, position, filter flags and Default from the old
                // block, and Always through UpdateRuleableAlways on this template cast to
                // Composite, so this overload requires a Composite.
                Include included = (Include)template.ToInclude(null);
                included.Identifier = block.Identifier;
                included.Description = block.Description;
                included.Position = block.Position;
                included.IsExcluded = block.IsExcluded;
                included.IsSelectedFiltered = block.IsSelectedFiltered;
                included.IsUnboundFiltered = block.IsUnboundFiltered;
                included.Default = block.Default;
                ((Composite)this).UpdateRuleableAlways(included, block.Always);

                result = this.Replace((Block)block, (Block)included);

                // Specific to template become automatically Deferred
                // Optimization purpose
            if (isAutoDeferred && isFolderTemplatesUpdate || isAutoDeferred && isTemplateUpdate)
                {
                    // Reached only when isAutoDeferred is set together with either the
                    // folder-update or the template-update flag, since && binds tighter than ||.
                    this.CreateDeferredNodes(block, included);
                }
            }

            return result;
        }

        /// <summary>
        /// Finds members of the new include, created during this replacement, whose Target
        /// identifier matches no member of the old include, separately for selections, exposed
        /// parameters and exposed ports. When the old include had no member of a kind, nothing of
        /// that kind counts as added. Example: old selections targeting X and Y and created
        /// selections targeting X, Y and Z give only Z. The lists go to DeferUnboundDeferrables
        /// when this is a Composite.
        /// </summary>
        private void CreateDeferredNodes(Include block, Include result)
        {
            IEnumerable<Selection> previousSelections = Helper.Collect<Selection>(block.Members);
            IEnumerable<ExposedParameter> previousParameters = Helper.Collect<ExposedParameter>(block.Members);
            IEnumerable<ExposedPort> previousPorts = Helper.Collect<ExposedPort>(block.Members);

            var newSelections = Helper.Collect<Selection>(result.Members).Where(item => item.EntityState == EntityState.Created);
            var newParameters = Helper.Collect<ExposedParameter>(result.Members)
                .Where(item => item.EntityState == EntityState.Created);
            var newPorts = Helper.Collect<ExposedPort>(result.Members).Where(item => item.EntityState == EntityState.Created);

            var addedSelection = new List<Selection>();
            if (previousSelections != null && previousSelections.Any())
            {
                foreach (Selection member in newSelections)
                {
                    if (!previousSelections.Any(m => m.Target != null && member.Target != null && m.Target.Identifier.Equals(member.Target.Identifier)))
                    {
                        addedSelection.Add(member);
                    }
                }
            }

            var addedParameters = new List<ExposedParameter>();
            if (previousParameters != null && previousParameters.Any())
            {
                foreach (ExposedParameter member in newParameters)
                {
                    if (!previousParameters.Any(m => m.Target != null && member.Target != null && m.Target.Identifier.Equals(member.Target.Identifier)))
                    {
                        addedParameters.Add(member);
                    }
                }
            }

            var addedPorts = new List<ExposedPort>();
            if (previousPorts != null && previousPorts.Any())
            {
                foreach (ExposedPort member in newPorts)
                {
                    if (!previousPorts.Any(m => m.Target != null && member.Target != null && m.Target.Identifier.Equals(member.Target.Identifier)))
                    {
                        addedPorts.Add(member);
                    }
                }
            }

            (this as Composite)?.DeferUnboundDeferrables(result, true, true, true, addedSelection, addedParameters, addedPorts);
        }

        /// <summary>
        /// Member state is matched by Block.Path: a destination member gets a flag only if a source
        /// member at the same path had it. Every Complex in the destination has IsExpanded and
        /// IsHidden overwritten, so one without an expanded or hidden source counterpart ends up
        /// false.
        /// </summary>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Suppression is OK here.")]
        internal IEnumerable<Binding> Replace(Block source, Block destination)
        {
            // save all connected port identifier
            var previousBindings = this.Bindings.ToList();

            // Connected state is replayed by calling SwitchIsConnected on destination members
            // whose path was connected in the source.
            var ids = source.Collect<ExposedPortMember>().Where(c => c.Connected != null).Select(Block.Path).ToList();

            // restore connected state
            destination
                .Collect<ExposedPortMember>()
                .Where(c => ids.Contains(Block.Path(c)))
                .ToList()
                .ForEach(c => c.SwitchIsConnected());

            var exploded = Helper.Collect<ExposedNested>(source.Members).Where(e => e.IsExploded).Select(Block.Path).ToList();

            destination.Collect<ExposedNested>().Where(e => exploded.Contains(Block.Path(e))).ToList().ForEach(e => e.Explode());

            var ports = Helper.Collect<ExposedPort>(source.Members).Where(e => e.IsExploded).Select(Block.Path).ToList();

            destination.Collect<ExposedPort>().Where(e => ports.Contains(Block.Path(e))).ToList().ForEach(e => e.Explode());

            // collect source expanded State flag
            var expanded = source.Collect<Complex>().Where(c => c.IsExpanded).Select(Block.Path).ToList();

            // restore the expanded flags
            destination.Collect<Complex>().ToList().ForEach(c => c.IsExpanded = expanded.Contains(Block.Path(c)));

            // Collect source hidden member flag (can be set to true automatically during explode because of disjoint port)
            var hidden = source.Collect<Member>().Where(c => c.IsHidden).Select(Block.Path).ToList();

            // Restore the hidden flags
            destination.Collect<Complex>().ToList().ForEach(c => c.IsHidden = hidden.Contains(Block.Path(c)));

            // Snapshot the current bindings
            var currentBindings = this.Bindings.ToList();

            // Bindings are rewired onto destination members while the source is still in Elements,
            // before it is removed through the DeleteElement command.
            ProcessBindings(source, destination, currentBindings);

            // Update Table columns
            IEnumerable<Column> columns = this.Rules.SelectMany(r => r.Columns).Where(c => c.Member == (IRuleable)source);
            // Rule columns that pointed at the source block now point at the destination, so the
            // column objects and their values stay in the tables.
            foreach (Column column in columns)
            {
                column.Member = (IRuleable)destination;
            }

            // The destination joins Elements before the source leaves, and exposed ports are
            // processed after both, once Bindings reflects the rewiring.
            destination.Owner = this;
            this.Elements.Add(destination);
            this.Delete(source);

            List<ExposedPort> destinationExposedPorts = destination.Collect<ExposedPort>().ToList();

            this.ProcessExposedPorts(destinationExposedPorts);

            // For an Include the deferred category order is recomputed from the new include's
            // exposed parameter paths and those of the whole composite; the cast requires this
            // template to be a Composite.
            if (destination is Include include)
            {
                var composite = (Composite)this;
                composite.ReorderDeferredCategory(include.GetAllExposedParameterPath(), composite.GetAllExposedParameterPath());
            }

            // Compare the two set and dump removed(deleted) bindings
            return previousBindings.Except(this.Bindings);
        }

        /// <summary>
        /// For each bindable of the old block, the first bindable of the new block with the same
        /// path and the same runtime type takes its place at whichever end of a binding it
        /// occupied; members with no such counterpart keep their bindings on the old member. The
        /// new block's bindables are collected again for each old member.
        /// </summary>
        private static void ProcessBindings(Block source, Block destination, List<Binding> bindings)
        {
            // traverse on old block members
            foreach (IBindable oldMember in source.Collect<IBindable>())
            {
                // Get path of the old block member
                string sourcePath = Block.Path((Member)oldMember);

                // Get new member with the same path
                IBindable newMember = destination.Collect<IBindable>().FirstOrDefault(n => Block.Path((Member)n) == sourcePath);

                // Update the bindings only in the same type
                if (newMember == null || oldMember.GetType() != newMember.GetType())
                {
                    continue;
                }

                // Update source member
                foreach (Binding binding in bindings.Where(b => b.Match(oldMember, true)))
                {
                    binding.Source = newMember;
                }

                // Update destination member
                foreach (Binding binding in bindings.Where(b => b.Match(oldMember, false)))
                {
                    binding.Destination = newMember;
                    // A DeferredParameter at the source end of a rebound binding is marked Updated
                    // and asked to reload its target.
                    if (binding.Source is DeferredParameter targetParameter)
                    {
                        targetParameter.EntityState = EntityState.Updated;
                        targetParameter.ReloadTarget();
                    }
                }
            }
        }

        /// <summary>
        /// Only the first binding matching each exposed port is examined. Example for the count
        /// rule: if the extended port has exactly one binding, its Target moves to the exposed
        /// port's new Origin; with two or more, only this binding is deleted.
        /// </summary>
        private void ProcessExposedPorts(List<ExposedPort> exposedPorts)
        {
            // Start creating the new Binding for ExposedPort
            foreach (ExposedPort exposedPort in exposedPorts)
            {
                Binding ex = this.Bindings.FirstOrDefault(b => b.Match((IBindable)exposedPort));
                if (ex != null)
                {
                    // we need to add checking for target to ignore deleting the
                    // binding when the target of the extended port is between interfaces
                    var extended = ex.Destination as ExtendedPort;
                    if (extended != null && (extended.Origin != exposedPort.Origin))
                    {
                        // For avoid conflic in binding update across the sheets, we need to use
                        // the similar approach for all scenario (count == 1)
                        // Conntected(Port is used only by one composite) or Disjoined (same port exposed multiple times in current composite)
                        if (this.Bindings.Count(b => b.Match((IBindable)extended)) == 1)
                        {
                            extended.Target = exposedPort.Origin;
                        }
                        else
                        {
                            this.DeleteBinding(ex);
                        }
                    }
                }
            }
        }

        internal virtual void Upgrade(
            bool isAutoDeferred,
          bool isTemplateUpdate,
          bool isFolderTemplatesUpdate = false)
        {
            // ToList snapshots the includes and ports because each Upgrade reaches Replace, which
            // adds the new block to Elements and deletes the old one. All Include blocks are
            // upgraded before any IncludedPort.
            foreach (Include block in this.Elements.OfType<Include>().ToList())
            {
                this.Upgrade(block, isAutoDeferred, isTemplateUpdate, isFolderTemplatesUpdate);
            }

            foreach (IncludedPort port in this.Elements.OfType<IncludedPort>().ToList())
            {
                this.Upgrade(port, isAutoDeferred, isTemplateUpdate, isFolderTemplatesUpdate);
            }
        }

        /// <summary>
        /// The base declares no supported types, so CanPaste refuses any non-empty list and
        /// RemoveIncompatibleElements drops every Constituent while keeping other elements.
        /// </summary>
        public virtual List<string> GetSupportedTypes()
        {
            return new List<string>();
        }

        /// <summary>
        /// The base sets no limits, so supported types are pasted without count checks.
        /// </summary>
        public virtual List<ObjectLimit> GetSupportedTypesLimit()
        {
            return new List<ObjectLimit>();
        }

        public IEnumerable<BaseTemplate> GetSupportedBaseTemplates()
        {
            // Takes every BaseTemplate from the data provider, skips those at Root.TemporalVersion
            // and keeps those IsSupportedBaseTemplate accepts.
            return SvcExecutionContext.Current.DataProvider
                .All<BaseTemplate>()
                .Where(t => t.Version != Root.TemporalVersion)
                .Where(this.IsSupportedBaseTemplate);
        }

        /// <summary>
        /// Yields one flag per template, in input order.
        /// </summary>
        public IEnumerable<bool> ValidateSupportedTemplates(IList<BaseTemplate> templates)
        {
            return templates.Select(this.IsSupportedBaseTemplate);
        }

        /// <summary>
        /// A candidate must be valid and Approved and must not be this template; IsRecursive
        /// compares with this template through Equals only.
        /// </summary>
        protected virtual bool IsSupportedBaseTemplate(BaseTemplate sender)
        {
            bool isSupported = false;
            if (sender.Valid && sender.State == StateType.Approved)
            {
              isSupported = !this.IsRecursive(sender);
            }

            return isSupported;
        }

        private bool IsRecursive(BaseTemplate sender)
        {
            return this.Equals(sender);
        }

        public IEnumerable<Entity> GetTaxonomy()
        {
            // Returns only Include and IncludedPort elements, the element kinds that Upgrade and
            // UpdateElement replace.
            return this.Elements.Where(e => (e is Include) || e is IncludedPort);
        }

        protected virtual bool IsCopyable(object target, IList<object> entities)
        {
            return true;
        }

        protected virtual bool IsAdoptable(Element element)
        {
            return true;
        }

        public virtual bool CanUpdateElement(object target, BaseTemplate reference, RoleType roleType)
        {
            return true;
        }

        /// <summary>
        /// Refuses when any binding already has destination at its destination end, the same Match
        /// form ProcessBindings uses for destinations, so a destination has one incoming binding
        /// while a source may feed several; source is not consulted here.
        /// </summary>
        public virtual bool CanCreateBinding(IBindable source, IBindable destination)
        {
            return !this.Bindings.Any(b => b.Match(destination, false));
        }

        /// <summary>
        /// Has no backing field and raises no OnModified; Read fills it from the stored Path value.
        /// </summary>
        public string Path
        {
            get; set;
        }

        public override void Write(IWriter writer)
        {
            // Keys match the names Read uses; IsNew and IsModified are neither written nor read by
            // this pair.
            base.Write(writer);
            writer.Write<Guid>("Signature", this.Signature);
            writer.Write<string>("Identifier", this.Identifier);
            writer.Write<Version>("Version", this.Version);
            writer.Write<string>("Description", this.Description);
            writer.Write<StateType>("State", this.State);
            writer.Write<ProtectionType>("Protection", this.Protection);
            writer.Write<bool>("Valid", this.Valid);
            writer.Write<bool>("Standard", this.Standard);
            writer.Write<string>("Icon", this.Icon);
            writer.Write<string>("Author", this.Author);
            writer.Write<DateTime>("DateTime", this.DateTime);
            writer.Write<string>("ChangeDescription", this.ChangeDescription);
            writer.Write<IList<Change>>("Changes", this.Changes);
            writer.Write<IList<Element>>("Elements", this.Elements);
            writer.Write<IList<Binding>>("Bindings", this.Bindings);
            writer.Write<IList<Table>>("Rules", this.Rules);
        }

        /// <inheritdoc />
        /// <summary>
        /// Called when Read
        /// </summary>
        /// <param name="reader">The reader.</param>
        public override void Read(IReader reader)
        {
            // Values pass through the property setters, so each differing value calls OnModified;
            // collections are wrapped anew, and each read element gets this template as Owner
            // before Elements is assigned.
            base.Read(reader);
            this.Path = reader.Read<string>("Path");
            this.Signature = reader.Read<Guid>("Signature");
            this.Identifier = reader.Read<string>("Identifier");
            this.Version = reader.Read<Version>("Version");
            this.Description = reader.Read<string>("Description");
            this.State = reader.Read<StateType>("State");
            this.Protection = reader.Read<ProtectionType>("Protection");
            this.Valid = reader.Read<bool>("Valid");
            this.Standard = reader.Read<bool>("Standard");
            this.Icon = reader.Read<string>("Icon");
            this.Author = reader.Read<string>("Author");
            this.DateTime = reader.Read<DateTime>("DateTime");
            this.ChangeDescription = reader.Read<string>("ChangeDescription");
            this.Changes = reader.ReadCollection<Change>("Changes");
            this.Elements = Helper.Fix(reader.ReadCollection<Element>("Elements"), e => e.Owner = this);
            this.Bindings = reader.ReadCollection<Binding>("Bindings");
            this.Rules = reader.ReadCollection<Table>("Rules");
        }

        public string GetUniqueIdentiifer(string identifier)
        {
            // Example: "$My $Name" loses its leading $ to give "My $Name", the remaining $ becomes
            // _ giving "My _Name", and the space becomes _ giving "My__Name"; that is the base
            // name for the helper, with null as the requested identifier and underscores
            // disallowed. A null identifier throws at TrimStart.
            identifier = identifier.TrimStart('$');
            identifier = identifier.Replace('$', '_');
            identifier = identifier.Replace(' ', '_');

            return Helper.GenerateOrValidateIdentifier(null, Helper.Identifiers(this.Elements), identifier, false);
        }

        /// <summary>
        /// Creates a deferred node on the Composite aggregate for every exposed parameter,
        /// selection and exposed port collected from the include's members, in that order;
        /// Aggregate must be a Composite or the cast throws InvalidCastException.
        /// </summary>
        protected static void CreateAutoDeferredNodes(Entity Aggregate, Include include)
        {
            IEnumerable<ExposedParameter> parameters = Helper.Collect<ExposedParameter>(include.Members);
            IEnumerable<Selection> selections = Helper.Collect<Selection>(include.Members);
            IEnumerable<ExposedPort> ports = Helper.Collect<ExposedPort>(include.Members);

            Composite composite = (Composite)Aggregate;
            foreach (ExposedParameter parameter in parameters)
            {
                composite.CreateDeferred(parameter);
            }

            foreach (Selection selection in selections)
            {
                composite.CreateDeferred(selection);
            }

            foreach (ExposedPort port in ports)
            {
                composite.CreateDeferred(port);
            }
        }
    }
}
