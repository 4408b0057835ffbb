/*
 * Builds composite templates from pieces that registered IWizardExtension instances supply.
 * ProcessTemplateCreation collects one child template per extension, then CreateComposite includes
 * each child in a new composite and binds the composite's $InstanceID and $Description parameters
 * into each include. It then connects the HMI port pairs listed in
 * commonParameter.InterfaceHmiConnections, can add the $HyperLink_CC template, publishes a
 * TemplateCreatedEvent and lays the nodes out in a grid. GetCompositionSummary walks the same
 * extension list to describe the result in advance. Static helpers position blocks in composites
 * and facets from fixed size constants and feed block name pins through MConcat blocks.
 */
namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IdentityModel;
    using System.Linq;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.Data;
    using Templatization.Composites;
    using Templatization.Events;
    using Templatization.Feedbacks;
    using Templatization.Functions;

    /// <summary>
    /// Wizard that creates composite templates from the facets supplied by its extensions.
    /// </summary>
    public class TemplatizationWizard
    {
        /// <summary>
        /// Size of one member row. GetNodeHeight and GetCompartmentHeight add it once for each
        /// counted member, and each compartment adds it once more for itself.
        /// </summary>
        private static readonly int memberHeight = 20;

        /// <summary>
        /// Base height of every block before its members are counted, so a block with no members is
        /// 38 high.
        /// </summary>
        private static readonly int nodeHeaderHeight = 38;

        private static readonly int startPointX = 200;

        private static readonly int startPointY = 200;

        /// <summary>
        /// Horizontal step between grid columns, and between a facet constituent and the block
        /// stacks beside it.
        /// </summary>
        private static readonly int horizontalNodesGap = 400;

        /// <summary>
        /// Extra x added after a non-empty left stack in the facet layout, so the constituent is
        /// placed past those blocks.
        /// </summary>
        private static readonly int defaultNodeWidth = 200;

        /// <summary>
        /// Number of nodes per grid row in the composite layout, and of constituents per row in the
        /// facet layout.
        /// </summary>
        private static readonly int maxColumnValue = 4;

        private static readonly int offset = 40;

        /// <summary>
        /// Per-character width used by GetNodeWidth. Together with offset, a longest bound name of
        /// 11 characters gives 11 * 7 + 40 = 117.
        /// </summary>
        private static readonly int widthForChar = 7;

        /// <summary>
        /// Filled once by Initialize. Its order sets the order of child includes in CreateComposite
        /// and of the items in the summary.
        /// </summary>
        private List<IWizardExtension> extensions = new List<IWizardExtension>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplatizationWizard"/> class.
        /// </summary>
        public TemplatizationWizard()
        {
            this.Initialize();
        }

        /// <summary>
        /// Creates the composite.
        /// </summary>
        /// <param name="commonParameter">The common parameter.</param>
        /// <param name="childTemplates">The child templates.</param>
        /// <returns>
        /// An instance of Template with translate options
        /// </returns>
        /// <exception cref="System.OperationCanceledException"></exception>
        public BaseTemplate CreateComposite(FacetCommonParameter commonParameter, List<Template> childTemplates)
        {            
            // The description is looked up in TemplateDescriptions by the template identifier, and
            // the out argument replaces this initial value.
            var templateDescription = commonParameter.TemplateIdentifier;
            commonParameter.TemplateDescriptions.TryGetValue(commonParameter.TemplateIdentifier, out templateDescription);
            // The new template is created under the type name of Application and cast to
            // Composite; every later step works on that composite.
            var composite = Root.CreateTemplate(commonParameter.Folder, typeof(Application).ToString(), commonParameter.TemplateIdentifier, commonParameter.TemplateVersion, commonParameter.UsabilityState, commonParameter.ChangeDescription, templateDescription) as Composite;
            foreach (var child in childTemplates)
            {
                // A child counts as optional when its identifier appears among the
                // OptionalTemplates values.
                var isOptional = commonParameter.OptionalTemplates.Values.Contains(child.Identifier);                
                // default(Position) is passed here because SetNodePositions assigns the real
                // positions at the end.
                this.CreateBlockInComposite(composite, child, default(Position), isOptional);
            }

            foreach (var interfaceHmiConnection in commonParameter.InterfaceHmiConnections)
            {
                // Each key names an exposed port on the first include and each value names one on
                // the last include, so the result depends on the order of the children. First
                // throws if the composite has no include at all.
                var hyperLinkCCInterfaceType = composite.Elements.OfType<Include>().First().Collect<ExposedPort>().FirstOrDefault(x=> x.Identifier.Equals(interfaceHmiConnection.Key));
                if (hyperLinkCCInterfaceType != null)
                {
                    var hmi = composite.Elements.OfType<Include>().Last().Collect<ExposedPort>().FirstOrDefault(x => x.Identifier.Equals(interfaceHmiConnection.Value));
                    if (hmi != null)
                    {
                        // A binding always runs from the output port to the input port; a pair
                        // whose directions match neither case is left unbound.
                        if (hyperLinkCCInterfaceType.Direction == DirectionType.Output && hmi.Direction == DirectionType.Input)
                        {
                            // Any deferred port already made for either interface is deleted
                            // before the direct binding takes its place.
                            DeleteDeferredPorts(composite, hyperLinkCCInterfaceType, hmi);
                            composite.CreateBinding(hyperLinkCCInterfaceType, hmi, BindingType.GraphicalLine);
                        }
                        else if (hyperLinkCCInterfaceType.Direction == DirectionType.Input && hmi.Direction == DirectionType.Output)
                        {
                            DeleteDeferredPorts(composite, hyperLinkCCInterfaceType, hmi);
                            composite.CreateBinding(hmi, hyperLinkCCInterfaceType, BindingType.GraphicalLine);
                        }
                    }
                }
            }

            if (commonParameter.IncludeDocument)
            {
                // The hyperlink template is looked up by its fixed identifier. If it is absent,
                // the composite is built without it and no error is raised.
                var hyperLink = SvcExecutionContext.Current.DataProvider.Where<Template>("Identifier = ?", "$HyperLink_CC")
                        .FirstOrDefault();
                if (hyperLink != null)
                {
                    // All current element identifiers are passed, including those of the child
                    // includes added above, so the new name is generated against them.
                    var hyperIdentifier = Helper.GenerateIdentifier(composite.Elements.Select(item => item.Identifier), "HyperLink");
                    var block = composite.CreateInclude(hyperLink, hyperIdentifier, default(Position));
                    var param1 = Helper.Collect<ExposedParameter>(block.Members).FirstOrDefault(i => i.Identifier.Equals("$InstanceID"));
                    var source1 = composite.Elements.OfType<Parameter>().FirstOrDefault(i => i.Identifier.Equals("$InstanceID"));
                    composite.CreateBinding(source1, param1, BindingType.GraphicalLine);

                    param1 = Helper.Collect<ExposedParameter>(block.Members).FirstOrDefault(i => i.Identifier.Equals("$Description"));
                    source1 = composite.Elements.OfType<Parameter>().FirstOrDefault(i => i.Identifier.Equals("$Description"));
                    composite.CreateBinding(source1, param1, BindingType.GraphicalLine);
                    // Same wiring as an ordinary child: both parameters are bound first, then the
                    // include's unbound deferrables are deferred.
                    composite.DeferUnboundDeferrables(block as Include, true, true, false);
                }
            }

            try
            {
                //Publish creation to trigger solver element generation in solution.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish<Root, TemplateCreatedEvent>(
                    Root.Instance,
                    new TemplateCreatedEvent(new[] { composite }, TemplateAction.Create) { Compile = true });
            }
            catch (Exception exception)
            {
                // A LimitExceededException cancels creation and keeps its message; no feedback is
                // requested in that case.
                if (exception is LimitExceededException)
                {
                    throw new OperationCanceledException(exception.Message);
                }

                //ask for clearance since the solver elements could not be created
                var feedback =
                    SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(new SaveFails(composite))
                        as CommandFeedbackReply;
                // Any other failure asks the client through a SaveFails request. Only a non-null
                // reply that is not cancelled keeps the composite, which is then marked invalid
                // and logged as an error; any other reply cancels the operation.
                if (feedback != null && !feedback.Cancel)
                {
                    //worked around by setting this template to OBS:
                    composite.Valid = false;
                    SvcExecutionContext.Current.AuditProvider.RecordEvent(
                        TrailSeverity.Error,
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "Error creating the solver plan for template '{0}'",
                            Helper.Format(composite)));
                }
                else
                {
                    throw new OperationCanceledException();
                }
            }
            
            // Layout runs last, once every include exists, including a composite that was kept but
            // marked invalid.
            SetNodePositions(composite);
            return composite;
        }

        private static void DeleteDeferredPorts(Composite composite, ExposedPort sourceMember, ExposedPort targetMember)
        {
            DeleteDeferredPort(composite, sourceMember);
            DeleteDeferredPort(composite, targetMember);
        }

        private static void DeleteDeferredPort(Composite composite, ExposedPort member)
        {
            // Only the first deferred port sharing the member's interface is deleted; when none
            // matches, nothing changes.
            var deferredPort = composite.Elements.OfType<DeferredPort>().FirstOrDefault(x => x.Interface == member.Interface);
            if (deferredPort != null) 
            {
                composite.DeleteBlock(deferredPort);
            }
        }

        /// <summary>
        /// Includes the child under an identifier generated from its own identifier and the
        /// existing ones, and binds the composite's $InstanceID and $Description parameters to the
        /// include's exposed parameters of the same names. When CreateInclude returns null, no
        /// binding is made and null is returned.
        /// </summary>
        private Block CreateBlockInComposite(Composite composite, Template child, Position position, bool isOptional)
        {
            var identifier = Helper.GenerateIdentifier(composite.Elements.Select(item => item.Identifier), child.Identifier);
            var block = composite.CreateInclude(child, identifier, position);
            if (block != null)
            {
                var param1 = Helper.Collect<ExposedParameter>(block.Members).FirstOrDefault(i => i.Identifier.Equals("$InstanceID"));
                var source1 = composite.Elements.OfType<Parameter>().FirstOrDefault(i => i.Identifier.Equals("$InstanceID"));
                composite.CreateBinding(source1, param1, BindingType.GraphicalLine);

                param1 = Helper.Collect<ExposedParameter>(block.Members).FirstOrDefault(i => i.Identifier.Equals("$Description"));
                source1 = composite.Elements.OfType<Parameter>().FirstOrDefault(i => i.Identifier.Equals("$Description"));
                composite.CreateBinding(source1, param1, BindingType.GraphicalLine);

                // Optional children get a Visible rule through UpdateRuleableAlways; mandatory
                // ones get none.
                if (block is Include && isOptional)
                {
                    composite.UpdateRuleableAlways(block as Include, RuleType.Visible);
                }

                // Runs after the two parameter bindings, so those bindings already exist when the
                // unbound deferrables are collected.
                composite.DeferUnboundDeferrables(block as Include, true, true, false);
            }

            return block;
        }

        /// <summary>
        /// Processes the template creation.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        /// <returns>
        ///   An instance of Template with translate options
        /// </returns>
        public BaseTemplate ProcessTemplateCreation(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters)
        {
            List<Template> childrenTemplates = new List<Template>();
            // Reset before the extensions run, so CreateComposite sees only the connections added
            // during this call.
            commonParameter.InterfaceHmiConnections = new Dictionary<string, string>();
            foreach (var extension in this.extensions)
            {
                // Every extension receives the same commonParameter and parameter list; a null
                // result means that extension adds no child.
                Template childTemplate = extension.CreateFacet(commonParameter, parameters);
                if (childTemplate != null)
                {
                    childrenTemplates.Add(childTemplate);
                }
            }

            return this.CreateComposite(commonParameter, childrenTemplates);
        }

        public List<TemplateCompositionItem> GetCompositionSummary(FacetCommonParameter commonParameter, IList<FacetCreationParameter> parameters)
        {
            // Mirrors the extension loop of ProcessTemplateCreation, but asks each extension for a
            // summary item instead of a facet.
            List<TemplateCompositionItem> returnList = new List<TemplateCompositionItem>();
            foreach (var extension in this.extensions)
            {
                TemplateCompositionItem item = extension.GetCompositionSummary(commonParameter, parameters);
                if (item != null)
                {
                    returnList.Add(item);
                }
            }

            // The hyperlink entry is appended whenever $HyperLink_CC exists, whether or not
            // commonParameter.IncludeDocument is set.
            var hyperLink = SvcExecutionContext.Current.DataProvider.Where<Template>("Identifier = ?", "$HyperLink_CC")
                        .FirstOrDefault();
            if (hyperLink != null)
            {
                // The entry's Location comes from the parent of a Reference whose target is the
                // hyperlink template.
                var reference = SvcExecutionContext.Current.DataProvider.First<Reference>("Target = ?", hyperLink);
                var hyperItem = new TemplateCompositionItem
                {
                    Identifier = hyperLink.Identifier,
                    Version = hyperLink.Version.ToString(),
                    IsOptionalHidden = true,
                    IconResourceKey = "GxTwsxComposite",
                    Location = Helper.Format(reference.Parent),
                    Description = hyperLink.Description,
                    CanEditDescription = false,
                };

                returnList.Add(hyperItem);
            }

            return returnList;
        }

        /// <summary>
        /// Lays includes and functions out in rows of four, starting at (200, 200) with columns 400
        /// apart; each new row starts below the tallest node of the row before it. Example with
        /// heights 78, 98, 58 and 118 and a fifth node: the first four sit at x 200, 600, 1000 and
        /// 1400 with y 200, and the fifth at (200, 318).
        /// </summary>
        public static void SetNodePositions(Composite composite)
        {
            int xposition = startPointX;
            int yposition = startPointY;
            int column = 0;
            int maxHeight = 0;

            // ToList takes the nodes in element order, and that order sets their places in the
            // grid.
            foreach (var node in composite.Elements.Where(e => (e is Include || e is Function)).ToList())
            {
                // The wrap check comes before placing, so a new row starts only when a fifth node
                // arrives, and no empty row is left at the end.
                if (column >= maxColumnValue)
                {
                    yposition = yposition + maxHeight;
                    xposition = startPointX;
                    column = 0;
                    maxHeight = 0;
                }

                node.Position = new Position(xposition, yposition);

                xposition = xposition + horizontalNodesGap;
                column++;

                int tempNodeHeight = GetNodeHeight(node as Block);
                // maxHeight holds the tallest node of the current row only; it is reset at each
                // wrap.
                maxHeight = maxHeight > tempNodeHeight ? maxHeight : tempNodeHeight;
            }
        }

        /// <summary>
        /// Height is 38, plus 20 for each direct non-compartment member (hidden ones included),
        /// plus each compartment's height. Example: two pins and one compartment holding three
        /// visible pins give 38 + 40 + (20 + 60) = 158.
        /// </summary>
        private static int GetNodeHeight(Block node)
        {
            // Default min height
            int height = nodeHeaderHeight;

            if (node.Members.Any())
            {
                int memberCount = node.Members.Count(m => !(m is Compartment));

                height += (memberCount * memberHeight);

                foreach (var compartment in node.Members.Where(m => m is Compartment))
                {
                    height += GetCompartmentHeight(compartment as Compartment);
                }
            }

            return height;
        }

        /// <summary>
        /// Width is the longest name among the Parameter and InputValue sources bound into the
        /// constituent's variables, at 7 per character, plus 40. With no such bindings it is 40; a
        /// bound "$InstanceID" of 11 characters gives 117.
        /// </summary>
        private static int GetNodeWidth(Constituent constituent)
        {            
            var returnValue = 0;
            IEnumerable<Variable> variableMembers = constituent.Members.OfType<Variable>();
            BaseTemplate templateObj = constituent.Owner;
            var parameterMembers = templateObj.Bindings.Where(item => variableMembers.Contains(item.Destination)).Where(b => b.Source is Parameter).Select(b => b.Source as Parameter);
            if (parameterMembers.Any())
            {
                foreach (var parameter in parameterMembers)
                {
                    int nextValue = parameter.Identifier.Length * widthForChar;
                    returnValue = returnValue > nextValue ? returnValue : nextValue;
                }
            }

            var inputValueMembers = templateObj.Bindings.Where(item => variableMembers.Contains(item.Destination)).Where(b => b.Source is InputValue).Select(b => b.Source as InputValue);
            if (inputValueMembers.Any())
            {
                foreach (var value in inputValueMembers)
                {
                    int nextValue = value.Identifier.Length * widthForChar;
                    returnValue = returnValue > nextValue ? returnValue : nextValue;                    
                }
            }

            return returnValue + offset;
        }

        /// <summary>
        /// A compartment takes one row for itself, plus one row for each visible non-compartment
        /// member.
        /// </summary>
        private static int GetCompartmentHeight(Compartment compartment)
        {
            // Default
            int height = memberHeight;

            // Hidden direct members are skipped here, but nested compartments are always counted
            // and recursed into.
            height += compartment.Members.Where(i => !i.IsHidden).Count(m => !(m is Compartment)) * memberHeight;
            foreach (var childCompartment in compartment.Members.Where(m => m is Compartment))
            {
                height += GetCompartmentHeight(childCompartment as Compartment);
            }

            return height;
        }

        /// <summary>
        /// Places each facet constituent with the blocks that feed it stacked on its left and the
        /// blocks it feeds stacked on its right. Each stack holds four blocks per column, and
        /// further columns open 400 to the right. Four constituents make a row, and the next row
        /// starts 50 below the largest of the summed left heights, summed right heights and
        /// constituent heights in that row.
        /// </summary>
        public static void SetNodePositions(Facet facet)
        {
            var leftMappingOfConstituentAndBlocks = new Dictionary<Constituent, List<Block>>();
            var rightMappingOfConstituentAndBlocks = new Dictionary<Constituent, List<Block>>();
            GetConstituentConnectedNodesMapping(facet, leftMappingOfConstituentAndBlocks, rightMappingOfConstituentAndBlocks);
            IEnumerable<Constituent> constituents = facet.Elements.OfType<Constituent>();
            int xposition = startPointX;
            int yposition = startPointY;
            int column = 0;
            int maxWidth = 0;
            var rowCount = 0;
            foreach (var constituent in constituents)
            {
                // Per-constituent cursors: columns is the x of the current stack column and
                // localYposition the y of the next block in it; both start at the row's origin.
                var rows = 0;
                var columns = xposition;
                var localYposition = yposition;
                var leftLocalMaxWidth = 0;
                var rightLocalMaxWidth = 0;
                if (leftMappingOfConstituentAndBlocks.ContainsKey(constituent))
                {
                    var leftConstituents = leftMappingOfConstituentAndBlocks[constituent];
                    foreach (var leftBlock in leftConstituents)
                    {
                        if (rows >= 4)
                        {
                            columns = columns + horizontalNodesGap;
                            localYposition = yposition;
                            rows = 0;
                        }

                        leftBlock.Position = new Position(columns, localYposition);
                        int tempNodeHeight = GetNodeHeight(leftBlock);
                        localYposition = localYposition + tempNodeHeight;
                        // Adds up the heights of every left block across all of its columns; the
                        // sum feeds the row height below.
                        leftLocalMaxWidth += tempNodeHeight;
                        rows++;                        
                    }

                    if (leftConstituents.Any())
                    {
                        // defaultNodeWidth is added once when a left stack exists, so the
                        // constituent lands past those blocks.
                        columns += defaultNodeWidth;
                    }
                }

                // Example: with no left blocks and a node width of 117, a constituent at the start
                // of a row lands at x 317. With right blocks, those start at 717 and the next
                // constituent at 1117; without them, the next constituent starts at 717.
                columns = columns + GetNodeWidth(constituent);
                // Y uses the current row's yposition.
                constituent.Position = new Position(columns, yposition);

                column++;
                if (rightMappingOfConstituentAndBlocks.ContainsKey(constituent))
                {
                    var rightConstituents = rightMappingOfConstituentAndBlocks[constituent];
                    rows = 0;
                    columns = columns + horizontalNodesGap;
                    localYposition = yposition;
                    foreach (var rightBlock in rightConstituents)
                    {
                        if (rows >= 4)
                        {
                            columns = columns + horizontalNodesGap;
                            localYposition = yposition;
                            rows = 0;
                        }

                        rightBlock.Position = new Position(columns, localYposition);
                        int tempNodeHeight = GetNodeHeight(rightBlock);
                        localYposition = localYposition + tempNodeHeight;
                        rightLocalMaxWidth += tempNodeHeight;
                        rows++;
                    }
                }

                xposition = columns + horizontalNodesGap;

                // maxWidth keeps the largest of the left sum, the right sum, the constituent
                // height and its earlier value for this row.
                maxWidth = Math.Max(Math.Max(leftLocalMaxWidth, rightLocalMaxWidth), Math.Max(GetNodeHeight(constituent), maxWidth));
                if (column >= maxColumnValue)
                {
                    // rowCount grows from row to row, so y is always measured from startPointY;
                    // the 50 is the gap between rows.
                    rowCount += maxWidth + 50;                    
                    yposition = startPointY + rowCount;
                    xposition = startPointX;
                    column = 0;
                    maxWidth = 0;
                }
            }
        }

        /// <summary>
        /// Fills both maps. A block goes on a constituent's left when an IncludedPort's exposed
        /// elementary or an MConcat argument is bound into one of that constituent's variables. It
        /// goes on the right when one of the constituent's variables is bound into an
        /// IncludedPort's exposed elementary. Bindings matching neither case are ignored.
        /// </summary>
        private static void GetConstituentConnectedNodesMapping(
            Facet facet, 
            Dictionary<Constituent, List<Block>> leftSideNodesMapping, 
            Dictionary<Constituent, List<Block>> rightSideNodesMapping)
        {
            // Keeps only bindings that can match one of the three cases below.
            List<Binding> bindings = facet.Bindings.Where(item => item.Source is ExposedElementary || item.Destination is ExposedElementary || item.Source is Argument && item.Destination is Variable).ToList();
            foreach (var binding in bindings)
            {
                var exposedElementary = binding.Source as ExposedElementary;
                if (exposedElementary != null)
                {
                    var includedPort = exposedElementary.Owner as IncludedPort;
                    if (includedPort != null)
                    {
                        var variable = binding.Destination as Variable;
                        var constituent = variable?.Owner as Constituent;
                        if (constituent == null)
                        {
                            continue;
                        }

                        AddConstituentToMapping(leftSideNodesMapping, constituent, includedPort);
                        // continue makes the first matching case win, so one binding never lands
                        // in both maps.
                        continue;
                    }
                }

                var argument = binding.Source as Argument;
                if (argument != null)
                {
                    var mConcat = argument.Owner as MConcat;
                    if (mConcat != null)
                    {
                        var variable = binding.Destination as Variable;
                        var constituent = variable?.Owner as Constituent;
                        if (constituent == null)
                        {
                            continue;
                        }

                        AddConstituentToMapping(leftSideNodesMapping, constituent, mConcat);
                        continue;
                    }
                }

                // Also reached when the source is an exposed elementary that an IncludedPort does
                // not own, or an argument that an MConcat does not own.
                var exposedElementaryDestination = binding.Destination as ExposedElementary;
                if (exposedElementaryDestination != null)
                {
                    var includedPort = exposedElementaryDestination.Owner as IncludedPort;
                    if (includedPort != null)
                    {
                        var variable = binding.Source as Variable;
                        if (variable != null)
                        {
                            var constituent = variable.Owner as Constituent;
                            if (constituent != null)
                            {
                                AddConstituentToMapping(rightSideNodesMapping, constituent, includedPort);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps each block at most once per constituent, in the order of its first binding, which
        /// is the order its stack is laid out.
        /// </summary>
        private static void AddConstituentToMapping(Dictionary<Constituent, List<Block>> mapping, Constituent constituent, Block connectedBlock)
        {
            if (mapping.ContainsKey(constituent))
            {
                var blockList = mapping[constituent];
                if (!blockList.Contains(connectedBlock))
                {
                    blockList.Add(connectedBlock);
                }
            }
            else
            {
                mapping.Add(constituent, new List<Block> { connectedBlock });
            }
        }

        /// <summary>
        /// Connects the name pin of blocks.
        /// </summary>
        /// <param name="template">The composite.</param>
        /// <param name="blocks">The blocks.</param>
        public static void ConnectNamePinOfBlocks(Template template, IList<Block> blocks, string pinName = "Name")
        {
            // Collects one name pin per block. In a facet this is the block variable named
            // pinName; otherwise it is the $InstanceID exposed parameter found in the block's
            // compartments, and pinName is not used. Blocks without such a pin are skipped.
            var namePins = new List<Member>();
            if (template is Facet)
            {
                foreach (var block in blocks)
                {
                    Variable nameVariable = block.Members.OfType<Variable>().FirstOrDefault(p => p.Identifier == pinName);
                    if (nameVariable != null)
                    {
                        namePins.Add(nameVariable);
                    }
                }
            }
            else
            {
                foreach (var block in blocks)
                {
                    ExposedParameter exposedParameterName = block.Members.OfType<Compartment>().SelectMany(c => c.Members.OfType<ExposedParameter>()).FirstOrDefault(p => p.Identifier == "$InstanceID");
                    if (exposedParameterName != null)
                    {
                        namePins.Add(exposedParameterName);
                    }
                }
            }

            // Every collected pin then gets its own MConcat, fed from the template's $InstanceID
            // parameter.
            var instanceParam = template.Elements.OfType<Parameter>().FirstOrDefault(p => p.Identifier == "$InstanceID");
            var inputValues = new List<string>();
            foreach (var pin in namePins)
            {
                CreateConcatBlockAndInputValues(template, instanceParam, pin, inputValues);
            }
        }

        /// <summary>
        /// Builds one MConcat: Prefix is bound from the $InstanceID parameter, In from a new
        /// InputValue holding the identifier of the pin's owner, and Out into the pin itself. The
        /// pin is passed as a Variable in a facet and as an ExposedParameter otherwise.
        /// </summary>
        private static void CreateConcatBlockAndInputValues(Template template, Parameter instanceIdParam, Member namePin, List<string> inputValues)
        {
            var concatParams = ((MConcat)template.CreateElement(typeof(MConcat), new Position(true)))
                                        .Members.OfType<Compartment>()
                                        .SelectMany(c => c.Members.OfType<Argument>());
            var prefixArgument = concatParams.FirstOrDefault(i => i.Identifier == "Prefix");
            template.CreateBinding(instanceIdParam, prefixArgument, BindingType.GraphicalLine);
            var inArgument = concatParams.FirstOrDefault(i => i.Identifier == "In");
            var inputValue = template.CreateElement(typeof(InputValue), default(Position)) as InputValue;
            // For example, a pin whose owner is identified as "Pump" gets an input value of
            // "Pump".
            inputValue.Value = namePin.Owner.Identifier;
            inputValues.Add(inputValue.Value);
            template.CreateBinding(inputValue, inArgument, BindingType.GraphicalLine);
            var outArgument = concatParams.FirstOrDefault(i => i.Identifier == "Out");
            if (template is Facet)
            {
                template.CreateBinding(outArgument, namePin as Variable, BindingType.GraphicalLine);
            }
            else
            {
                template.CreateBinding(outArgument, namePin as ExposedParameter, BindingType.GraphicalLine);
            }
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        private void Initialize()
        {
            // Extensions registered for the TemplatizationWizard type are read once, here, from
            // the constructor; this instance does not pick up later registrations.
            this.extensions.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IWizardExtension>(typeof(TemplatizationWizard)));
        }
    }    
}
