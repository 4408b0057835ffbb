using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization.Queries;

namespace JaldeMex.ProcessExpert.Templatization
{
    /// <summary>
    /// Represents a composite template
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    [Persistible(Global = true)]
    public abstract class Composite : Template
    {
        ///<summary>Gets a reference to the table containing Templates rules.</summary>
        public Table TemplatesRuleTable
        {
            // Index 1 is the table this class appends in its constructor, so it only holds if the
            // base keeps exactly one rule table ahead of it.
            get { return Rules[1]; }
        }

        /// <summary>Initializes a new instance of the <see cref="JaldeMex.ProcessExpert.Templatization.Composite" /> class.</summary>
        protected internal Composite()
        {
            // Appended after the base tables so that TemplatesRuleTable resolves to Rules[1].
            Rules.Add(new Table());
            CreateAttribute("Network Type");
        }

        ///<summary>Adopts an element.</summary>
        ///<param name="element">The element to adopt.</param>
        protected override void Adopt(Element element)
        {
            base.Adopt(element);
            var include = element as Include;
            // Adopted includes get a column in the templates rule table, the same as includes
            // created directly.
            if (include != null) OnIncludeCreated(include);
        }

        ///<summary>Defines additional actions to execute after all elements to adopt have been adopted.</summary>
        ///<param name="adoptedEntities">The list of all the adopted elements.</param>
        ///<param name="offset">The offset gap between the initial position of the copy source and the final position of the copy image.</param>
        protected override void AdoptFinished(List<object> adoptedEntities, Position offset)
        {
            base.AdoptFinished(adoptedEntities, offset);
            // Deferred ports only get their interface table column once every adopted binding
            // exists, because GetExposedPort looks up the binding of each port and First throws if
            // none is found yet.
            foreach (var deferredPort in adoptedEntities.OfType<DeferredPort>()) OnDeferredPortCreated(deferredPort, GetExposedPort(deferredPort));
        }

        /// <summary>Creates an Include block from a given <see cref="BaseTemplate" />.</summary>
        /// <param name="baseTemplate">The <see cref="BaseTemplate" /> representing the template to use to create the include.</param>
        /// <param name="identifier">The identifier of the include.</param>
        /// <param name="position">The position of the include.</param>
        /// <param name="role">The role of the include within the composite (either Main or Secondary).</param>
        /// <returns>A new Include instance with the specified instantiation of the template <paramref name="baseTemplate" />.</returns>
        protected override Block CreateIncludeBlock(BaseTemplate baseTemplate, string identifier, Position position, RoleType role, Entity Aggregate = null)
        {
            var template = baseTemplate as Template;
            Block include = null;

            if (template != null)
            {
                include = Template.GenerateInclude(template, Aggregate);
                // The identifier is checked against both category and element identifiers, so an
                // include can't take a name already used by either.
                include.Identifier = Helper.GenerateOrValidateTemplateIdentifier(identifier, Helper.Identifiers(Categories).Concat(Helper.Identifiers(Elements)).ToList(), identifier ?? baseTemplate.Identifier, typeof(Element).Name);
                OnIncludeCreated((Include)include);
            }
            else
            {
                include = base.CreateIncludeBlock(baseTemplate, identifier, position, role);
            }

            return include;
        }


        /// <summary>Updates the identifier of an Include.</summary>
        /// <param name="include">The Include to update.</param>
        /// <param name="identifier">The new identifier.</param>
        protected void UpdateIncludeIdentifier(Include include, string identifier)
        {
            string oldIdentifier = include.Identifier;
            UpdateElementIdentifier(include, identifier);

            // A deferred category identifier is a backslash path whose first segment is the
            // include identifier. Only that segment is renamed. For example, "A\B" becomes "X\B"
            // when include "A" is renamed to "X".
            foreach (Category category in Categories.Where(c => c.IsDeferred))
            {
                string[] arr = category.Identifier.Split('\\');
                if (arr[0] == oldIdentifier)
                {
                    arr[0] = identifier;
                    category.Identifier = String.Join(@"\", arr);
                }
            }
        }

        /// <summary>Handles Include's Include selection creation and deletion.</summary>
        /// <param name="include">The Include to update.</param>
        public void SwitchIncludeSelection(Include include)
        {
            // A selection is only added to an include that has no Always rule and no selection
            // yet. The new compartment is inserted before the first member, and the selection
            // inside it is owned by the include.
            if (include.Always == RuleType.None && include.Selection == null)
            {
                include.InsertMemberBefore<Compartment>(null).CreateMember<Selection>().Owner = include;
            }
            else if (include.Selection != null)
            {
                // The deferred selection bound to this selection is deleted first, so no binding
                // is left pointing at a removed member.
                Binding deferredSelectionBinding = Bindings.FirstOrDefault(b => b.Match(include.Selection) && b.Source is Element);
                if (deferredSelectionBinding != null) this.Delete((Element)deferredSelectionBinding.Source);
                DeleteBlockMember(include, include.Selection);
                // The selection's compartment is removed after the selection itself.
                DeleteBlockMember(include, include.Selection.Complex);
            }
        }

        private void OnIncludeCreated(Include sender)
        {
            CreateTableColumn(TemplatesRuleTable, sender);
        }      
       
        /// <summary>Creates <see cref="DeferredParameter" />, <see cref="DeferredSelection" /> and <see cref="DeferredPort" /> for unbound Deferable Members, and list them.</summary>
        /// <param name="include">The Include to deferred members.</param>
        /// <param name="deferUnboundParameters">Defines whether to defer unbound parameters of the Include.</param>
        /// <param name="deferUnboundInterfaces">Defines whether to defer unbound interfaces of the Include.</param>
        /// <param name="isAutoDeferred">Defines whether to auto defer all unbound Deferable Members (exposed parameters, selection and exposed port) of Include</param>
        /// <param name="selectionParameters">Defines Selection of Include</param>
        /// <param name="exposedParameters">Defines exposed parameters of Include</param>
        /// <param name="exposedPorts">Defines unbound deferable ports of Include</param>
        /// <returns>A collection of deferrers created for the deferable members of the Include.</returns>
        public IEnumerable DeferUnboundDeferrables(Include include, bool deferUnboundParameters, bool deferUnboundInterfaces, bool isAutoDeferred = false, List<Selection> selectionParameters = null, List<ExposedParameter> exposedParameters = null, List<ExposedPort> exposedPorts = null)
        {
            var deferredObjects = new List<object>();
            // Each deferrer that is created gets recorded together with every binding that matches
            // it. A null from CreateDeferred, meaning the member was already deferred, adds
            // nothing.
            Action<Element> registerChanges = (member) => 
                {
                    var bindable = member as IBindable;
                    if (bindable != null)
                    {
                        deferredObjects.Add(bindable);
                        deferredObjects.AddRange(Bindings.Where(b => b.Match(bindable)));
                    }
                };
            
            // In auto mode only the lists the caller passes are deferred, and a null list is
            // skipped. Otherwise every matching member of the include is collected.
            if (isAutoDeferred)
            {
                if (deferUnboundParameters)
                {
                    selectionParameters?.ForEach(p => registerChanges(CreateDeferred(p)));

                    exposedParameters?.Collect<ExposedParameter>().ForEach(p => registerChanges(CreateDeferred(p)));
                }

                if (deferUnboundInterfaces && exposedPorts != null)
                {
                    exposedPorts.Collect<ExposedPort>().ForEach(p => registerChanges(CreateDeferred(p)));
                }
            }
            else
            {
                if (deferUnboundParameters)
                {
                    include.Members.Collect<Selection>().ForEach(p => registerChanges(CreateDeferred(p)));
                    include.Members.Collect<ExposedParameter>().ForEach(p => registerChanges(CreateDeferred(p)));
                }
                if (deferUnboundInterfaces)
                {
                    include.Members.Collect<ExposedPort>().ForEach(p => registerChanges(CreateDeferred(p)));
                }
            }
            
            return deferredObjects;
        }

        /// <summary>
        /// Updates the alias of the given Element.
        /// </summary>
        /// <param name="element">The element to update.</param>
        /// <param name="alias">The new alias for the element.</param>
        public void UpdateElementAlias(Element element, string alias)
        {
            ((dynamic)element).Alias = alias;
        }

        public  bool CanCreateDeferredPort(ExposedPort sender)
        {
            // A port can't be deferred when it is exploded, when it is an electrical interface in
            // an Application template, or when any binding already matches it.
            return !sender.IsExploded && (Type != TemplateType.Application || sender.Interface.Type != InterfaceType.Electrical) && Bindings.All(x => !x.Match(sender));
        }

        public bool CanCreateDeferred(Member sender)
        {
            // A member already bound as a destination is treated as deferred and is not deferred
            // again.
            return Bindings.All(b => b.Destination != sender as IBindable);
        }

        public DeferredParameter CreateDeferred(ExposedParameter sender)
        {
            DeferredParameter parameter = null;

            if (CanCreateDeferred(sender))
            {
                parameter = CreateDeferred<DeferredParameter>(sender);

                CreateDeferredCategory(parameter);
            }

            return parameter;
        }

        public void CreateDeferredCategory(DeferredParameter parameter)
        {
            string path = Include.GetExposedParameterPath(parameter.Target);

            // Deferred parameters that share an exposed parameter path share one category, which
            // is only created for the first of them.
            Category category = Categories.FirstOrDefault(c => c.IsDeferred && c.Identifier == path) ?? CreateDeferredCategory(path, GetAllExposedParameterPath());
            category.Add(parameter, parameter.Target.Complex.Members.Select(m => m.Identifier));
        }


        public DeferredSelection CreateDeferred(Selection sender)
        {
            
            return CanCreateDeferred(sender) ? CreateDeferred<DeferredSelection>(sender) : null;
        }

        public DeferredPort CreateDeferred(ExposedPort sender)
        {
            DeferredPort port = null;

            if (CanCreateDeferredPort(sender))
            {
                port = CreateDeferred<DeferredPort>(sender);

                OnDeferredPortCreated(port, sender);
            }

            return port;
        }

        private T CreateDeferred<T>(IBindable sender) where T : Element, IBindable
        {
            // Deferrers are created at a new Position(true) and bound to their source with a
            // graphical line binding.
            T element = CreateElement<T>(new Position(true));

            CreateBinding(element, sender, BindingType.GraphicalLine);

            return element;

        }


        private void OnDeferredPortCreated(DeferredPort sender, ExposedPort exposedPort)
        {
            // The deferred port takes the side of the exposed port's target. Its column is placed
            // after the last deferred column of the same include, or after the last deferred
            // column of an earlier include. If there is neither, it goes after the last included
            // port column.
            sender.LeftRight = exposedPort.Target.LeftRight;

            bool moveAfter;
            Column reference = GetColumnReference(exposedPort, out moveAfter);

            CreateTableColumn(InterfacesRuleTable, sender, reference, moveAfter);
        }

 
        /// <summary>Updates the explode behavior of an element.</summary>
        /// <param name="complex">The complex to update.</param>
        /// <param name="isExploded"><value>true</value> to explode the complex; <value>false</value> otherwise.</param>
        public void UpdateElementComplexIsExploded(Element element, Complex complex, bool isExploded)
        {
            IExplodable explodable = (IExplodable)complex;

            // On implode, the bindings of the complex's bindables are deleted before the implode.
            if (isExploded) explodable.Explode(); else { DeleteBindings(complex.Collect<IBindable>()); explodable.Implode(); }
        }

        ///<summary>Creates a new <see cref="ExtendedPort" /> instance and binds it to a specified position to the interface of a specified <see cref="ExposedPort" />.</summary>
        ///<param name="exposedPort">The <see cref="ExposedPort" /> the port will be extended.</param>
        ///<param name="position">The position of the new port.</param>
        ///<returns>A new <see cref="ExtendedPort" /> instance.</returns>
        public ExtendedPort CreateExtendedPort(ExposedPort exposedPort, Position position)
        {
            var port = CreateElement<ExtendedPort>(position);

            port.Target = exposedPort.Interface[exposedPort.Role];

            // Output ports are put on the Always side.
            if (exposedPort.Direction == DirectionType.Output)
                port.LeftRight = RuleType.Always;
           
            CreateBinding(exposedPort, port, BindingType.GraphicalLine);
            OnIncludePortCreated(port);

            return port;
        }

        public void ReorderDeferredColumns()
        {
            foreach (var include in Elements.OfType<Include>())
            {
                ReorderDeferredColumns(include);
                ReorderDeferredCategory(include.GetAllExposedParameterPath(), GetAllExposedParameterPath());
            }

            var deferredPorts = new List<DeferredPort>();
            // Deferred ports are regrouped in the order of the include columns, starting right
            // after the first column that isn't a deferred port, or at the front if every column
            // is one. Exposed ports without a deferrer give null and are skipped.
            foreach (var include in TemplatesRuleTable.Columns.Select(c => c.Member).OfType<Include>())
            {
                var exposedPorts = include.Members.Collect<ExposedPort>().ToList();
                deferredPorts.AddRange(exposedPorts.Select(GetDeferredPort));
            }

            Column refColumn = InterfacesRuleTable.Columns.FirstOrDefault(c => !(c.Member is DeferredPort));

            foreach (var deferred in deferredPorts.Where(d => d != null))
            {
                // First throws if a deferred port has no column in the interface table.
                Column column = InterfacesRuleTable.Columns.First(c => c.Member == deferred);
                if (refColumn != null) InterfacesRuleTable.MoveColumnAfter(refColumn, column);
                else InterfacesRuleTable.MoveColumnBefore(null, column);

                refColumn = column;
            }
        }

        protected override void CreateIncludePortTableColumn(IncludedPort includePort)
        {
            Column reference = GetInterfaceTableColumnReference();
            if (reference != null) CreateTableColumn(InterfacesRuleTable, includePort, reference, true);
            else CreateTableColumn(InterfacesRuleTable, includePort);
        }

        public override void ReorderColumn(Table table, Column column, Column reference, bool isAfter)
        {
            base.ReorderColumn(table, column, reference, isAfter);

            var include = column.Member as Include;
            if (include != null)
            {
                ReorderDeferredColumns(include);
                ReorderDeferredCategory(include.GetAllExposedParameterPath(), GetAllExposedParameterPath());
            }
        }

        private void ReorderDeferredColumns(Include include)
        {
            var columns = GetDeferredColumns(include).ToList();

            if (columns.Any())
            {
                bool moveAfter;
                // The first deferred column is placed relative to its reference, and every
                // following column is chained after the one before it. The reference is used as
                // moveAfter only when it is non-null.
                Column refColumn = GetColumnReference(GetExposedPort((DeferredPort)columns.First().Member), out moveAfter);
                foreach (var column in columns)
                {
                    if (!moveAfter) InterfacesRuleTable.MoveColumnBefore(null, column);
                    else InterfacesRuleTable.MoveColumnAfter(refColumn, column);

                    moveAfter = true;
                    refColumn = column;
                }
            }
        }

        public override void UpdateRuleableAlways(IRuleable ruleable, RuleType value)
        {
            base.UpdateRuleableAlways(ruleable, value);
            var include = ruleable as Include;
            if (include != null)
            {
                // Setting Always also forces Default to Always before the selection is switched.
                if (value == RuleType.Always) include.Default = RuleType.Always;

                SwitchIncludeSelection(include);
                
            }
        }

        public override void DeleteBinding(Binding binding)
        {
            base.DeleteBinding(binding);

            // only for Link between an ExtendedPort and an Include Interface
            var extended = binding.Destination as ExtendedPort;
            // An extended port is deleted together with its last incoming binding, so it never
            // stays unbound.
            if (extended != null && Bindings.Count(b => b.Destination == extended) == 0) DeleteBlock(extended);
        }

        private static bool IsDeferrable(Member member)
        {
            return member is Selection || member is ExposedParameter || member is ExposedPort;
        }

        internal static bool IsDeferred(object element)
        {
            return element is DeferredSelection || element is DeferredParameter || element is DeferredPort;
        }

        /// <summary>Determines whether an ExtendedPort can be extend from a given ExposedPort.</summary>
        /// <param name="sender">The ExposedPort that determines whether the ExtendedPort is extendable.</param>
        /// <returns><value>true</value> if the ExposedPort is extendable; <value>false</value> otherwise.</returns>
        public bool CanCreateExtendedPort(ExposedPort sender)
        {
            return Type != TemplateType.Application || !(sender.Interface.Type == InterfaceType.Electrical);
        }

        private Column GetColumnReference(ExposedPort exposedPort, out bool moveAfter)
        {
            // The deferred port of an earlier exposed port in the same block takes precedence. The
            // column of a previous include in the templates table is used only when there is none.
            var column = GetOwnerPreviewColumnReference(exposedPort) ?? GetInterfaceTableColumnReference(exposedPort);
            moveAfter = column != null;

            return column;
        }

        private Column GetOwnerPreviewColumnReference(ExposedPort exposedPort)
        {
            ExposedPort previewExposedPort =
                ((Block)exposedPort.Owner)
                    .Collect<Member>().TakeWhile(e => !e.Equals(exposedPort)).OfType<ExposedPort>()
                    .LastOrDefault(e => GetDeferredPort(e) != null);

            return previewExposedPort != null ? InterfacesRuleTable.Columns.FirstOrDefault(c => c.Member.Equals(GetDeferredPort(previewExposedPort))) : null;
        }

        private Column GetInterfaceTableColumnReference(ExposedPort exposedPort)
        {
            // Includes that come before this port's owner are scanned from the nearest one
            // backwards, and the first one that has deferred columns supplies its last column.
            IEnumerable<IRuleable> includeElements = TemplatesRuleTable.Columns.TakeWhile(c => !c.Member.Equals(exposedPort.Owner)).Select(c => c.Member).Reverse();
            Column column = null;
            bool isFirst = true;

            foreach(Column previewColumn in includeElements.Select(element => GetDeferredColumns((Include)element).LastOrDefault()).Where(previewColumn => previewColumn != null))
            {
                column = previewColumn;
                isFirst = false;
                break;
            }

            if(isFirst) column = GetInterfaceTableColumnReference();

            return column;
        }

        private Column GetInterfaceTableColumnReference()
        {
            return InterfacesRuleTable.Columns.LastOrDefault(c => c.Member is IncludedPort);
        }

        private IEnumerable<Column> GetDeferredColumns(Include include)
        {
            return InterfacesRuleTable.Columns.Where(c => c.Member is DeferredPort && GetExposedPort((DeferredPort)c.Member).Owner.Equals(include));
        }

        private ExposedPort GetExposedPort(DeferredPort deferredPort)
        {
            // First throws if the deferred port has no binding.
            return (ExposedPort)Bindings.First(b => b.Match(deferredPort)).Destination;
        }

        private DeferredPort GetDeferredPort(ExposedPort exposedPort)
        {
            return TryGetDeferred(exposedPort, out Element deferred) ?  (DeferredPort)deferred : null;
        }

        private bool TryGetDeferred(Member exposedPort, out Element deferred)
        {
            Binding bindingDeferred = null;

            // The scan stops at the first binding that matches the member and whose source is a
            // deferrer.
            for (int i = 0; i < Bindings.Count && bindingDeferred == null; i++)
            {
                Binding currentBinding = Bindings[i];
                bool bindingDeferable = currentBinding.Match(exposedPort as IBindable);
                bool bindingDeferrer = IsDeferred(currentBinding.Source);

                if (bindingDeferable && bindingDeferrer) bindingDeferred = currentBinding;
            }

            deferred = (Element)bindingDeferred?.Source;

            return deferred != null;
        }

        protected override bool IsSupportedBaseTemplate(BaseTemplate sender)
        {
            if (!base.IsSupportedBaseTemplate(sender))
            {
                return false;
            }
            var composite = sender as Composite;
            // A composite can't include a template that has its own identifier.
            if (composite != null && Helper.Comparer.Equals(sender.Identifier, Identifier))
            {
                return false;
            }

            var @interface = sender as Interface;
            if (@interface != null)
            {
                return IsSupportedInterface(@interface);
            }
            // A non-interface template must be of the same type as this composite.
            return ((Template)sender).Type == Type;
        }

        protected bool IsSupportedInterface(Interface sender)
        {
            bool supported = true;
            
            switch (this.Type)
            {
                case TemplateType.Application:
                    supported = sender.Type == InterfaceType.Link;
                    break;

                case TemplateType.Topological:
                    // Topological composites accept network electrical, electrical and network
                    // mechanical interfaces.
                    supported = sender.Type == InterfaceType.NetworkElectrical || sender.Type == InterfaceType.Electrical || sender.Type == InterfaceType.NetworkMechanical;
                    break;

                default:
                    supported = true;
                    break;
            }

            return supported;
        }

        
        protected override bool IsCopyable(object target, IList<object> entities)
        {
            Binding binding = Bindings.FirstOrDefault(b => b.Match(target as IBindable));
            // A deferrer is only copied along with the member it defers, and an extended port only
            // along with its source.
            bool deferredCondition = IsDeferred(target) && binding != null && !entities.Contains(binding.Destination);
            bool extendedPort = target is ExtendedPort && binding != null && !entities.Contains(binding.Source);

            return !deferredCondition && !extendedPort && base.IsCopyable(target, entities);
        }
 

        ///<summary>Pastes input copy image at specified locations.</summary>
        ///<param name="data">The data <see cref="CopyResult" /> object.</param>
        ///<param name="position">The start position of the image of copy to paste.</param>
        ///<param name="offset">The offset gap between the initial position of the copy source and the final position of the copy image.</param>
        ///<returns>A collection of pasted object.</returns>
        public override IEnumerable Paste(CopyResult data, Position position, Position offset)
        {
            var pastedEntities = base.Paste(data, position, offset).Cast<object>().ToList();
            foreach (var parameter in pastedEntities.OfType<DeferredParameter>())
            {
                // Pasted deferred parameters are put back into their categories, since categories
                // are not part of the paste.
                CreateDeferredCategory(parameter);
            }
            return pastedEntities;
        }

        ///<summary>Determines whether the specified binding beginning at the specified bindable and ending at the specified bindable is compatible.</summary>
        ///<param name="source">The start bindable.</param>
        ///<param name="destination">The end bindable.</param>
        ///<returns><value>true</value> if compatible, <value>false</value> otherwise.</returns>
        public override bool CanCreateBinding(IBindable source, IBindable destination)
        {
            ExtendedPort port = destination as ExtendedPort;
            ExposedPort target = source as ExposedPort;

            bool result = false;
            if (port != null && target != null)
            {
                // An extended port may bind to an exposed port of the same interface and role only
                // once. Every other pair is left to the base check.
                if(port.Interface == target.Interface && port.Role == target.Role && !Bindings.Any(b => b.Destination == destination && b.Source == source))
                {
                    result = true;
                }
                else
                {
                    result = base.CanCreateBinding(source, destination);
                }
            }
            else
            {
                result = base.CanCreateBinding(source, destination);
            }

            return result;
        }

        ///<summary>Turns a template into an include block. Exposed members of subtemplates are 
        ///exposed by their new include block.</summary>
        ///<returns>An equivalent block.</returns>
        public override Block ToInclude(Entity Aggregate = null)
        {
            Block block = base.ToInclude(Aggregate);
            foreach (Include subInclude in TemplatesRuleTable.Columns.Select(c => c.Member).OfType<Include>())
            {
                ExposedInclude exposedInclude = block.CreateMember<ExposedInclude>();
                exposedInclude.Target = subInclude;
                // An exposed include that ends up with no deferred members is removed again.
                if (!CreateIncludeDeferredMembers(block, exposedInclude, subInclude.Members)) block.DeleteMember(exposedInclude);
            }
            if (Aggregate != null)
            {
                Include compositeSwitch = block as Include;
                if (compositeSwitch != null) CreateAutoDeferredNodes(Aggregate, compositeSwitch);
            }
            return block;
        }

        private bool CreateIncludeDeferredMembers(Element owner, Complex parent, IEnumerable<Member> collection)
        {
            foreach (var member in collection)
            {
                Element deferred;
                Member current = null;
                bool toDelete = false;

                // Only members that have a deferrer become exposed members. Compartments and
                // exposed includes are rebuilt recursively and removed when they end up empty.
                if (IsDeferrable(member) && TryGetDeferred(member, out deferred)) 
                {
                    current = parent.CreateMember<Member>(() => (Member)((dynamic)deferred).ToExposed());
                }
                else if (member is Compartment || member is ExposedInclude)
                {
                    current = member is Compartment ? (Member)parent.CreateMember<Compartment>() : (Member)parent.CreateMember<ExposedInclude>();
                    if (!CreateIncludeDeferredMembers(owner, (Complex)current, ((Complex)member).Members))
                    {
                        parent.DeleteMember(current);
                        toDelete = true;
                    }
                    else if (member is ExposedInclude)
                    {
                        ((ExposedInclude)current).Target = ((ExposedInclude)member).Target;
                    }
                }
                else
                { 
                    toDelete = true;
                }

                if (!toDelete) current.Owner = owner;
            }

            // Reports whether anything was kept, so that the caller can drop an empty parent.
            return parent.Members.Any();
        }

        public IEnumerable<string> GetAllExposedParameterPath()
        {
            return TemplatesRuleTable.Columns.Select(c => c.Member).OfType<Include>().SelectMany(i => i.GetAllExposedParameterPath());
        }

        /// <summary>Reads an object and re-establish rules and constraints.</summary>
        /// <param name="reader">An object to produce events.</param>
        /// <seealso cref="JaldeMex.ProcessExpert.Data.Externalization.IReadable"></seealso>
        public override void Read(IReader reader)
        {
            base.Read(reader);

            // After reading, Default is set to Always for includes whose Always is Always, so the
            // two stay consistent.
            Elements.OfType<Include>().ToList().ForEach(e => e.Default = e.Always == RuleType.Always ? RuleType.Always : e.Default);
            // DefaultValue is assigned to itself so that its setter runs again after reading.
            Elements.OfType<DeferredParameter>().ForEach(d => d.DefaultValue = d.DefaultValue);
        }
    }
}
