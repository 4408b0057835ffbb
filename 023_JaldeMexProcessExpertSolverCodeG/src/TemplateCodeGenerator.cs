/*
 * Builds CodeDOM source for a solver class from a Composite or Facet template. The generated class
 * derives from Solver.Composite or Solver.Facet and gets a short constructor that chains to a full
 * one taking a solver, an identifier and an id. The full constructor is filled in a fixed order.
 * Parameters, inputs, functions, constituent elements and includes are declared first as numbered
 * locals, and each entity key is recorded in a key-to-variable map; deferred parameters and ports,
 * extended ports, bindings, rule tables and default selections are then emitted by looking those
 * variables up. Constituents also yield nested sealed element classes with one parameter per pin,
 * shared by constituents whose class names match, and read-only properties report the template's
 * key, type, description, identifier and version.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.DataTypeUtils;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using Function = JaldeMex.ProcessExpert.Templatization.Function;
using Parameter = JaldeMex.ProcessExpert.Templatization.Parameter;
using Template = JaldeMex.ProcessExpert.Templatization.Template;
using Interface = JaldeMex.ProcessExpert.Solver.Interface;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// Generates Composite code from a Composite Template.
    /// </summary>
    public class TemplateCodeGenerator : CodeGeneratorBase
    {
        /// <summary>
        /// Maps a template entity key to the name of the local variable, or for implicit parameters
        /// the fixed property name, that holds its solver object in the generated constructor. Add
        /// throws on a repeated key, and a lookup throws when an entity was never declared.
        /// </summary>
        private Dictionary<long, string> variableDeclarationMapping;
        /// <summary>
        /// For each generated nested element class, the pin identifiers that already have a
        /// parameter in its constructor, so a later constituent sharing the class adds only the
        /// pins it lacks.
        /// </summary>
        private Dictionary<CodeTypeDeclaration, HashSet<string>> elementClassParameterMapping;
        /// <summary>
        /// The full solver constructor being filled; every GenerateCodeFor step appends statements
        /// to it, so it must be set before they run.
        /// </summary>
        private CodeMemberMethod constructor;
        /// <summary>
        /// Stays null unless the short-circuit strategy accepts the template;
        /// GenerateCodeForBindings then falls back to the binding's own source key.
        /// </summary>
        private IBindingStrategy bindingStrategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateCodeGenerator"/> class.
        /// </summary>
        /// <param name="template">The SolverTemplate.</param>
        public TemplateCodeGenerator(Template template)
            : base(template)
        {
            var potentialBindingStrategy = new ShortCircuitBindingStrategy();
            if (potentialBindingStrategy.SupportsTemplate(template))
            {
                this.bindingStrategy = potentialBindingStrategy;
                this.bindingStrategy.Template = template;
            }
        }

        /// <summary>
        /// Gets the base Solver object in which the template source code will derive from.
        /// </summary>
        protected override CodeTypeReferenceCollection BaseTypes
        {
            get
            {
                var baseTypes = new CodeTypeReferenceCollection();
                // Facet templates derive from Solver.Facet; every other template derives from
                // Solver.Composite.
                if (this.CodeGeneratorTemplate is Templatization.Facet)
                {
                    baseTypes.Add(typeof(Solver.Facet));
                    return baseTypes;
                }

                baseTypes.Add(typeof(Solver.Composite));
                return baseTypes;
            }
        }

        /// <summary>
        /// The entity handed to the base constructor, seen as a Template; null if it is not one.
        /// </summary>
        private Template CodeGeneratorTemplate
        {
            get { return this.CodeGeneratorEntity as Template; }
        }

        /// <summary>
        /// Generate the code.
        /// </summary>
        protected override void GenerateCode()
        {
            // Both maps are recreated at the start of each run, so entries from an earlier run
            // cannot carry over, and they are cleared again once the code and properties are
            // emitted.
            this.variableDeclarationMapping = new Dictionary<long, string>();
            this.elementClassParameterMapping = new Dictionary<CodeTypeDeclaration, HashSet<string>>();
            this.GenerateCodeForConstructors();
            this.GenerateCodeForProperties();
            this.variableDeclarationMapping.Clear();
            this.elementClassParameterMapping.Clear();
            this.OnSourceCodeGenerated();
        }

        private void GenerateCodeForConstructors()
        {
            #region Templatization constructor
            // Emits a public constructor taking only an identifier, which chains to the full
            // constructor as this(null, identifier, -1): no solver and an id of -1.
            var chainedConstructor = new CodeConstructor { Attributes = MemberAttributes.Public };
            chainedConstructor.ChainedConstructorArgs.Add(new CodePrimitiveExpression(null));
            chainedConstructor.ChainedConstructorArgs.Add(new CodeVariableReferenceExpression("identifier"));
            chainedConstructor.ChainedConstructorArgs.Add(new CodePrimitiveExpression(-1));
            chainedConstructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "identifier"));
            this.TargetClass.Members.Add(chainedConstructor);
            #endregion
            #region Solver constructor
            // The full constructor forwards solver, identifier and id to the base class in that
            // order, and its parameter declarations below follow the same order.
            var constructor = new CodeConstructor { Attributes = MemberAttributes.Public };
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("solver"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("identifier"));
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("id"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(IExternalSolver), "solver"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "identifier"));
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(long), "id"));
            // Kept in a field because all the generation steps below write into this constructor
            // instead of receiving it as an argument.
            this.constructor = constructor;
            // Order matters here. Parameters, inputs, functions, elements and includes register
            // their keys in variableDeclarationMapping, and every later step indexes that map by
            // key, so moving a lookup step ahead of these would throw KeyNotFoundException.
            this.GenerateCodeForParameters();
            this.GenerateCodeForInputs();
            this.GenerateCodeForFunctions();
            this.GenerateCodeForElements();
            this.GenerateCodeForIncludes();
            this.GenerateCodeForDeferredParameters();
            this.GenerateCodeForDeferredPorts();
            this.GenerateCodeForExtendedPorts();
            this.GenerateCodeForBindings();
            this.GenerateCodeForRules();
            this.GenerateCodeForDefaultRules();
            // Added to the class only after all statements are in place; this is the same object
            // the steps above filled.
            this.TargetClass.Members.Add(constructor);
            #endregion
        }

        private void GenerateCodeForDeferredParameters()
        {
            // Both deferred kinds are handled through dynamic below, so their Target, Alias,
            // DefaultValue, Format and IsLocked members are resolved at run time.
            var deferred =
                this.CodeGeneratorTemplate.Elements.Where(
                    elem => elem is DeferredParameter || elem is DeferredSelection);
            // Numbering counts only deferred items: the first becomes deferredParam1, the next
            // deferredParam2.
            var auxVariableCount = 1;
            foreach (dynamic template in deferred)
            {
                string deferredPath = TemplatizationHelper.GetHierarchicalPath(template.Target);
                string variableName = "deferredParam" + auxVariableCount++;
                // Declares a Solver.Parameter local fetched by hierarchical path from the variable
                // of the target's owner, which must already be in variableDeclarationMapping or
                // the indexer throws.
                CodeVariableDeclarationStatement expression =
                    new CodeVariableDeclarationStatement(
                        typeof(Solver.Parameter).FullName,
                        variableName,
                        Helper.InvokeGetParameterMethod(
                            this.variableDeclarationMapping[template.Target.Owner.Key],
                            deferredPath));

                this.constructor.Statements.Add(expression);
                // An alias is emitted only when it has non-whitespace text.
                if (!string.IsNullOrWhiteSpace(template.Alias))
                {
                    this.constructor.Statements.Add(
                        Helper.CreateCodeAssignStatementForPrimitiveExpression(variableName, "Alias", template.Alias));
                }

                // Selection targets get no value overrides. For other targets only settings that
                // differ from the target's own are emitted, so an unchanged deferred parameter
                // produces just the declaration and its registration.
                if (!(template.Target is Selection))
                {
                    if (template.DefaultValue != template.Target.DefaultValue)
                    {
                        // A null template default still produces an assignment, setting
                        // DefaultValue to null in the generated code, because it differs from the
                        // target's value.
                        string defaultValue = null;
                        if (template.DefaultValue != null)
                        {
                            defaultValue = ConvertDefaultValue(template);
                        }

                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                variableName,
                                "DefaultValue",
                                defaultValue));
                    }

                    if (template.Format != template.Target.Format)
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                variableName,
                                "Format",
                                template.Format));
                    }

                    if (template.IsLocked != template.Target.IsLocked)
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                variableName,
                                "IsLocked",
                                template.IsLocked));
                    }
                }

                // Registers the fetched parameter with the composite after its overrides have been
                // applied.
                this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "AddDeferredParameter", new CodeVariableReferenceExpression(variableName)));
            }
        }

        /// <summary>
        /// There are two different parsers for any value.  One of them is user-driven - rendering and validation.  
        /// The other is for Platform SDK input for Parameters.
        /// This is called when we're converting the value send to us from that input value for this deferred parameter, to a string value.
        /// </summary>
        /// <param name="parameter">The deferred parameter that we're using to determine what type we want to convert it to.</param>
        /// <returns>The string value of the value sent to us from the Platform.</returns>
        private static string ConvertDefaultValue(dynamic parameter)
        {
            string defaultValue;
            // Enumeration defaults are passed through unchanged. Every other type goes through
            // the platform converter with the invariant culture, so the generated literal does not
            // depend on the machine's culture.
            if (parameter.Type == CanonicalType.Enumeration)
            {
                defaultValue = parameter.DefaultValue;
            }
            else
            {
                // The converted text arrives through the out argument, and that text is what this
                // method returns.
                JaldeMex.ProcessExpert.DataTypeUtils.CultureSpecificDataConverter.ConvertToPlatformFormat(
                    parameter.DefaultValue,
                    parameter.Type,
                    CultureInfo.InvariantCulture,
                    parameter.Enumerations,
                    out defaultValue);
            }

            return defaultValue;
        }

        private void GenerateCodeForDeferredPorts()
        {
            // For each deferred port, emits this.AddDeferredInterface with the Role fetched from
            // the owner's variable by hierarchical path, plus the alias, or an empty string when
            // the alias is null.
            foreach (var deferredPort in this.CodeGeneratorTemplate.Elements.OfType<DeferredPort>())
            {
                string exposedElement = TemplatizationHelper.GetHierarchicalPath(deferredPort.Target);
                var expressions = new CodeExpression[]
                {
                    Helper.InvokeGetObjectMethod(
                        this.variableDeclarationMapping[((Member)deferredPort.Target).Owner.Key],
                        typeof(Role).FullName,
                        exposedElement),
                    new CodePrimitiveExpression(deferredPort.Alias ?? string.Empty)
                };

                this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "AddDeferredInterface", expressions));
            }
        }

        private void GenerateCodeForExtendedPorts()
        {
            // Extended ports are left out of GenerateCodeForBindings and linked here instead. The
            // extended port itself must already have a variable of its own in
            // variableDeclarationMapping.
            foreach (var element in this.CodeGeneratorTemplate.Elements.OfType<ExtendedPort>())
            {
                string variableName1 = this.variableDeclarationMapping[element.Key];
                // Each exposed port that the extended port leads to is fetched as a Role from its
                // owner's variable and linked to the extended port through the static
                // Interface.LinkExtendedInterfaces.
                foreach (ExposedPort binding in TemplatizationHelper.Destinations(element))
                {
                    var exposedElement = TemplatizationHelper.GetHierarchicalPath(binding);
                    string variableName2 = this.variableDeclarationMapping[((Member)binding).Owner.Key];
                    var expressions = new CodeExpression[]
                    {
                        Helper.InvokeGetObjectMethod(
                            variableName2,
                            typeof(Role).FullName,
                            exposedElement),
                        new CodeVariableReferenceExpression(variableName1)
                    };

                    this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(Interface)), "LinkExtendedInterfaces", expressions));
                }
            }
        }

        private void GenerateCodeForBindings()
        {
            // Shared by all bindings in this run, so each exposed interface or owner object is
            // marked as exploded at most once.
            var parsedInterfaces = new HashSet<string>();
            // Bindings from deferred sources and bindings with an extended port on either side are
            // excluded, since the deferred and extended-port steps emit those.
            foreach (var binding in this.CodeGeneratorTemplate.Bindings.Where(b => !(b.Source is IDeferred<IEntity>) && !(b.Source is ExtendedPort) && !(b.Destination is ExtendedPort)))
            {
                string sourceOwnerVariableName = null;
                string sourcePath = string.Empty;
                // When the source has a variable of its own (an input, function or parameter, for
                // example), it is referenced directly and the owner name stays null with an empty
                // path. Otherwise it is a member of a declared element, so the owner's variable
                // and the path inside that owner are resolved here.
                if (!this.variableDeclarationMapping.ContainsKey(binding.Source.Key))
                {
                    sourcePath = TemplatizationHelper.GetHierarchicalPath((Member)binding.Source);
                    Element element = ((Member)binding.Source).Owner;
                    sourceOwnerVariableName = this.variableDeclarationMapping[element.Key];
                }

                string destinationPath = TemplatizationHelper.GetHierarchicalPath((Member)binding.Destination);
                Element destinationElement = ((Member)binding.Destination).Owner;
                string destinationOwnerVariableName = this.variableDeclarationMapping[destinationElement.Key];
                // Bindings from exposed ports or nested members become interface links; every
                // other binding becomes a parameter dependency.
                if (binding.Source is ExposedPort || binding.Source is ExposedNested)
                {
                    this.GenerateCodeForPortBinding(binding, sourceOwnerVariableName, destinationOwnerVariableName, sourcePath, destinationPath);
                }
                else
                {
                    CodeExpression variableReferenceExpression;
                    string variableName;
                    // The binding strategy may redirect the source to another key and rewrite the
                    // owner variable and path through the ref arguments. Without a strategy, the
                    // binding's own source key is used.
                    long bindingSourceKey = this.bindingStrategy != null ?
                        this.bindingStrategy.GetBindingSourceKey(this.variableDeclarationMapping, binding, ref sourceOwnerVariableName, ref sourcePath) : binding.Source.Key;

                    // A source with its own variable is referenced by name; otherwise it is
                    // fetched from its owner with GetParameter and the path.
                    if (this.variableDeclarationMapping.TryGetValue(bindingSourceKey, out variableName))
                    {
                        variableReferenceExpression = new CodeVariableReferenceExpression(variableName);
                    }
                    else
                    {
                        variableReferenceExpression = Helper.InvokeGetParameterMethod(sourceOwnerVariableName, sourcePath);
                    }

                    // An exposed elementary member at either end marks its enclosing interface, or
                    // the owner object, as exploded or internally connected before the dependency
                    // is added.
                    var expElem = binding.Source as ExposedElementary;
                    if (expElem != null)
                    {
                        this.GenerateCodeForExposeElementaryBinding(expElem, parsedInterfaces, sourceOwnerVariableName);
                    }

                    expElem = binding.Destination as ExposedElementary;
                    if (expElem != null)
                    {
                        this.GenerateCodeForExposeElementaryBinding(expElem, parsedInterfaces, destinationOwnerVariableName);
                    }

                    // Emits source.AddDependent with the destination fetched through its owner's
                    // variable and path; the destination is never referenced directly by its own
                    // variable.
                    this.constructor.Statements.Add(new CodeMethodInvokeExpression(variableReferenceExpression, "AddDependent", Helper.InvokeGetParameterMethod(destinationOwnerVariableName, destinationPath)));
                }
            }
        }

        private void GenerateCodeForExposeElementaryBinding(ExposedElementary exposedElementary, HashSet<string> parsedInterfaces, string variableName)
        {
            // The owner's variable is only looked up for members of an exposed port; a plain
            // exposed elementary marks the variable name passed in by the caller instead.
            Element owner = ((Member)exposedElementary).Owner;
            string exposedPortIdentifier;
            // IsPartOfExposedPort also returns the identifier of the enclosing exposed port, which
            // becomes the path for GetObject.
            bool isExposedChild = TemplatizationHelper.IsPartOfExposedPort(exposedElementary, out exposedPortIdentifier);
            if (isExposedChild)
            {
                string variableName2 = this.variableDeclarationMapping[owner.Key];
                // The dedupe key joins the owner variable and the port identifier, so a second
                // binding into the same port of the same object adds no further call.
                if (!parsedInterfaces.Contains(variableName2 + exposedPortIdentifier))
                {
                    var setExpressions = Helper.InvokeGetObjectMethod(
                            variableName2,
                            typeof(Role).FullName,
                            exposedPortIdentifier);

                    var objectReference = new CodeMethodInvokeExpression(
                            setExpressions,
                            "SetExplodedOrInternallyConnected",
                            new CodePrimitiveExpression(true));

                    this.constructor.Statements.Add(objectReference);
                    parsedInterfaces.Add(variableName2 + exposedPortIdentifier);
                }
            }
            else if (!parsedInterfaces.Contains(variableName))
            {
                 // Without an enclosing port, the whole object in variableName gets
                 // SetExplodedOrInternallyConnected(true), again only once per variable.
                 var invokeMethod = Helper.InvokeSinglePrimitiveParameterMethod(
                        variableName,
                        "SetExplodedOrInternallyConnected",
                        true);

                this.constructor.Statements.Add(invokeMethod);
                parsedInterfaces.Add(variableName);
            }
        }

        private void GenerateCodeForPortBinding(Binding binding, string sourceOwnerVariableName, string destinationOwnerVariableName, string sourcePath, string destinationPath)
        {
            CodeExpression[] expressions;
            // Roles are read and compared through dynamic, so == is resolved on the run-time types
            // of the two Role values.
            dynamic sourceRole = ((dynamic)binding.Source).Role;
            dynamic destinationRole = ((dynamic)binding.Destination).Role;
            if (sourceRole == destinationRole)
            {
                string variableName1;
                string variableName2;
                string path1;
                string path2;
                // Ends with the same role are linked as extended interfaces with the ExposedPort
                // end first. If the source is an ExposedPort the order is source then destination;
                // otherwise the two ends are swapped.
                if (binding.Source is ExposedPort)
                {
                    variableName1 = sourceOwnerVariableName;
                    variableName2 = destinationOwnerVariableName;
                    path1 = sourcePath;
                    path2 = destinationPath;
                }
                else
                {
                    variableName2 = sourceOwnerVariableName;
                    variableName1 = destinationOwnerVariableName;
                    path1 = destinationPath;
                    path2 = sourcePath;
                }

                expressions = new CodeExpression[]
                {
                    Helper.InvokeGetObjectMethod(variableName1, typeof(Role).FullName, path1),
                    Helper.InvokeGetObjectMethod(variableName2, typeof(Role).FullName, path2)
                };
                this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(Interface)), "LinkExtendedInterfaces", expressions));
            }
            else
            {
                // Ends with different roles are joined with Interface.CreateLink, source first and
                // destination second.
                expressions = new CodeExpression[]
                {
                    Helper.InvokeGetObjectMethod(sourceOwnerVariableName, typeof(Role).FullName, sourcePath),
                    Helper.InvokeGetObjectMethod(destinationOwnerVariableName, typeof(Role).FullName, destinationPath)
                };
                this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeTypeReferenceExpression(typeof(Interface)), "CreateLink", expressions));
            }
        }

        private void GenerateCodeForParameters()
        {
            var parameterCount = 1;
            // Walks the Parameter entries of every category in order. Only non-implicit entries
            // use up a number, so parameter1 and parameter2 stay contiguous even when an implicit
            // entry sits between them.
            foreach (var parameter in
                this.CodeGeneratorTemplate.Categories.SelectMany(c => c.Parameters.OfType<Parameter>()))
            {
                if (parameter.IsImplicit)
                {
                    // Implicit parameters get no declaration; they map to a fixed property name
                    // instead, and an identifier outside the three known ones throws
                    // ArgumentException.
                    string toBeVariableName = GetImplicitParameterVariableName(parameter.Identifier);
                    this.variableDeclarationMapping.Add(parameter.Key, toBeVariableName);

                    uint parsedMaximumLength;
                    // Validation is used as a maximum length only when it parses as an unsigned
                    // integer: "50" gives MaxLength = 50, while "abc", "-1" or null emit nothing.
                    if (uint.TryParse(parameter.Validation, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsedMaximumLength))
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                toBeVariableName,
                                "MaxLength",
                                parsedMaximumLength));
                    }
                }
                else
                {
                    var parameterVariableName = "parameter" + parameterCount;
                    // A null template default stays null; any other value is first converted to
                    // the invariant platform format.
                    string defaultValue = null;
                    if (parameter.DefaultValue != null)
                    {
                        defaultValue = ConvertDefaultValue(parameter);
                    }

                    // The declaration carries the identifier, the type, the converted default and
                    // the identifier of the owning category.
                    CodeVariableDeclarationStatement parameterDeclaration =
                        Helper.CreateParameterVariableDeclaration<Solver.Parameter>(
                            parameterVariableName,
                            parameter.Identifier,
                            parameter.Type,
                            defaultValue,
                            parameter.Category.Identifier);

                    this.constructor.Statements.Add(parameterDeclaration);
                    this.constructor.Statements.Add(
                        Helper.InvokeSingleParameterThisMethod(
                            "AddParameter",
                            parameterDeclaration.Name));

                    if (parameter.Description != null)
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                parameterDeclaration.Name,
                                "Description",
                                parameter.Description));
                    }

                    // Only a locked parameter emits IsLocked; an unlocked one needs no assignment.
                    if (parameter.IsLocked)
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                parameterDeclaration.Name,
                                "IsLocked",
                                true));
                    }

                    if (parameter.Format != null)
                    {
                        this.constructor.Statements.Add(
                            Helper.CreateCodeAssignStatementForPrimitiveExpression(
                                parameterDeclaration.Name,
                                "Format",
                                parameter.Format));
                    }

                    // Mapped so that bindings and rule cells can find this variable; a duplicate
                    // key throws ArgumentException.
                    this.variableDeclarationMapping.Add(parameter.Key, parameterVariableName);
                    this.GenerateCodeForEnumValues(parameter, parameterVariableName);
                    parameterCount++;
                }
            }
        }

        private void GenerateCodeForEnumValues(Parameter parameter, string paramName)
        {
            // Each enumeration becomes its own local named after the parameter and its 1-based
            // position, so the second value of parameter3 is parameter3Enum2. Its Name and Value
            // are set, and it is passed to AddEnumeration in list order.
            for (var i = 0; i < parameter.Enumerations.Count; i++)
            {
                var paremerterEnum = parameter.Enumerations[i];
                var emumerationName = paramName + "Enum" + (i + 1);
                var variableDeclarationStatement = new CodeVariableDeclarationStatement(
                    typeof(Core.Enumeration),
                    emumerationName,
                    new CodeObjectCreateExpression(typeof(Core.Enumeration)));

                this.constructor.Statements.Add(variableDeclarationStatement);
                this.constructor.Statements.Add(
                    new CodeAssignStatement(
                        new CodePropertyReferenceExpression(
                            new CodeVariableReferenceExpression(emumerationName), "Name"),
                        new CodePrimitiveExpression(paremerterEnum.Name)));
                this.constructor.Statements.Add(
                    new CodeAssignStatement(
                        new CodePropertyReferenceExpression(
                            new CodeVariableReferenceExpression(emumerationName), "Value"),
                        new CodePrimitiveExpression(paremerterEnum.Value)));
                this.constructor.Statements.Add(
                    Helper.InvokeSingleParameterMethod(
                        paramName, "AddEnumeration", emumerationName));
            }
        }

        /// <summary>
        /// Maps the three supported implicit identifiers to member names that the generated
        /// constructor uses directly; any other identifier throws.
        /// </summary>
        private static string GetImplicitParameterVariableName(string identifier)
        {
            switch (identifier)
            {
                case "$InstanceID":
                    {
                        return "IdentifierParameter";
                    }

                case "$Area":
                    {
                        return "AreaParameter";
                    }

                case "$Description":
                    {
                        return "DescriptionParameter";
                    }

                default:
                    {
                        throw new ArgumentException("Not Supported Implicit Parameter");
                    }
            }
        }

        private void GenerateCodeForInputs()
        {
            var inputCount = 1;
            // Each InputValue becomes a LiteralParameter named input1, input2 and so on. Its
            // identifier is the entity key written with the invariant culture, and it has no
            // category.
            foreach (var inputValue in this.CodeGeneratorTemplate.Elements.OfType<InputValue>())
            {
                var inputVariableName = "input" + inputCount;
                string nativeValue = null;
                // The value is converted with the invariant culture and no enumeration list, so
                // the literal does not depend on the machine's culture.
                JaldeMex.ProcessExpert.DataTypeUtils.CultureSpecificDataConverter.ConvertToPlatformFormat(inputValue.Value, inputValue.Type, CultureInfo.InvariantCulture, null, out nativeValue);

                CodeVariableDeclarationStatement inputDeclaration =
                    Helper.CreateParameterVariableDeclaration<LiteralParameter>(
                        inputVariableName,
                        inputValue.Key.ToString(CultureInfo.InvariantCulture),
                        inputValue.Type,
                        nativeValue,
                        null);

                this.constructor.Statements.Add(inputDeclaration);
                this.constructor.Statements.Add(
                    Helper.InvokeSingleParameterThisMethod(
                        "AddParameter",
                        inputDeclaration.Name));

                this.variableDeclarationMapping.Add(inputValue.Key, inputVariableName);

                inputCount++;
            }
        }

        private void GenerateCodeForIncludes()
        {
            // Only entities that appear as rule-table columns are declared. Union drops members
            // present in both tables, so each one is declared once.
            IEnumerable<IRuleable> participants = this.CodeGeneratorTemplate.InterfacesRuleTable.Columns.Select(column => column.Member);
            var composite = this.CodeGeneratorTemplate as Templatization.Composite;
            if (composite != null)
            {
                participants = participants.Union(composite.TemplatesRuleTable.Columns.Select(column => column.Member));
            }

            var includeCount = 1;
            // Keeps only included entities; the other column members were declared by earlier
            // steps.
            var includedElements = participants.OfType<IIncluded<Entity>>();
            foreach (var include in includedElements)
            {
                // For an IncludedPort the included entity is its Interface, and for an Include it
                // is its Target. That entity and the include's target go to
                // GenerateCodeForInclude, whose returned reference supplies the class name to
                // instantiate.
                BaseTemplate includedEntity = null;
                var port = include as IncludedPort;
                if (port != null)
                {
                    includedEntity = port.Interface;
                }

                var templateInclude = include as Include;
                if (templateInclude != null)
                {
                    includedEntity = templateInclude.Target;
                }

                var reference = this.GenerateCodeForInclude(include.Target, includedEntity);
                string includeType = reference.FullClassName;
                string includeVariableName = "include" + includeCount;
                string includedElementId = ((IIdentifiable)include).Identifier;
                CodeVariableDeclarationStatement objectDeclaration =
                    Helper.CreateSolverObjectVariableDeclaration(includeType, includeVariableName, includedElementId);

                // The key is mapped before the orientation or position is emitted, because both of
                // those look the variable up again by this key.
                long key = ((IEntity)include).Key;
                this.variableDeclarationMapping.Add(key, includeVariableName);
                this.constructor.Statements.Add(objectDeclaration);
                string desc = ((Element)include).Description;
                if (desc != null)
                {
                    this.constructor.Statements.Add(Helper.CreateCodeAssignStatementForPrimitiveExpression(objectDeclaration.Name, "Description", desc));
                }

                // Ports get an orientation; every other include is handled as an Include and gets
                // a position.
                if (port != null)
                {
                    this.GenerateCodeForPortOrientation(port);
                }
                else
                {
                    this.GenerateCodeForPosition(templateInclude);
                }

                // AddObject is emitted last, after the description and the orientation or position
                // have been set on the local.
                this.constructor.Statements.Add(Helper.InvokeSingleParameterThisMethod("AddObject", objectDeclaration.Name));
                includeCount++;
            }
        }

        private void GenerateCodeForFunctions()
        {
            var functionCount = 1;
            foreach (var function in this.CodeGeneratorTemplate.Elements.OfType<Function>())
            {
                // The solver class name is built from the run-time type name of the template
                // function plus Function; a type named Sum would give
                // JaldeMex.ProcessExpert.Solver.SumFunction. The two checks below replace this
                // name with element classes instead.
                var functionClass = "JaldeMex.ProcessExpert.Solver." + ((object)function).GetType().Name + "Function";
                if (function is Templatization.Functions.CrDocument)
                {
                    functionClass = "JaldeMex.ProcessExpert.Solver.CrDocumentElement";
                }

                if (function is Templatization.Functions.Url)
                {
                    functionClass = "JaldeMex.ProcessExpert.Solver.UrlElement";
                }

                var functionVariableName = "function" + functionCount;
                CodeVariableDeclarationStatement functionDeclaration;
                // Extensible functions are constructed with their identifier and the number of
                // their extensions, so three extensions give new X("id", 3). All others use the
                // helper's standard declaration.
                if (!function.IsExtensible)
                {
                    functionDeclaration = Helper.CreateSolverObjectVariableDeclaration(functionClass, functionVariableName, function.Identifier);
                }
                else
                {
                    var primitiveExpressions = new CodeExpression[]
                    {
                        new CodePrimitiveExpression(function.Identifier), new CodePrimitiveExpression(function.Extensions.Count())
                    };

                    functionDeclaration =
                        new CodeVariableDeclarationStatement(
                            functionClass,
                            functionVariableName,
                            new CodeObjectCreateExpression(functionClass, primitiveExpressions));
                }

                // Mapped by key so that bindings and rule cells can refer to functionN.
                this.variableDeclarationMapping.Add(function.Key, functionVariableName);
                this.constructor.Statements.Add(functionDeclaration);
                this.constructor.Statements.Add(Helper.InvokeSingleParameterThisMethod("AddObject", functionDeclaration.Name));
                functionCount++;
            }
        }

        private void GenerateCodeForProperties()
        {
            // Each template attribute is emitted as a property that returns a constant captured
            // now, so the generated class reports the template as it was at generation time.
            this.GenerateCodeForAbstractProperty("TemplateId", typeof(long), this.CodeGeneratorTemplate.Key);
            this.GenerateCodeForAbstractProperty("TemplateType", typeof(string), this.CodeGeneratorTemplate.GetType().FullName);
            this.GenerateCodeForAbstractProperty("TemplateDescription", typeof(string), this.CodeGeneratorTemplate.Description);
            this.GenerateCodeForAbstractProperty("TemplateIdentifier", typeof(string), this.CodeGeneratorTemplate.Identifier);
            this.GenerateCodeForAbstractProperty("TemplateVersion", typeof(string), this.CodeGeneratorTemplate.Version.ToString());

            var facetTemplate = this.CodeGeneratorTemplate as Templatization.Facet;
            if (facetTemplate != null)
            {
                // Facets also report the type that sits directly below Templatization.Facet in
                // their inheritance chain.
                this.GenerateCodeForAbstractProperty("ParticipantBaseType", typeof(string), FindBaseParticipantType(((object)facetTemplate).GetType()));
            }
        }

        /// <summary>
        /// Walks up from the given type until the full name of its direct base equals that of
        /// Templatization.Facet. For C deriving from B, which derives from Facet, the call recurses
        /// once and returns B's full name. The type must lie below Facet, otherwise the walk
        /// reaches a null BaseType and throws.
        /// </summary>
        private static string FindBaseParticipantType(Type type)
        {
            if (type.BaseType.FullName == typeof(Templatization.Facet).FullName)
            {
                return type.FullName;
            }

            return FindBaseParticipantType(type.BaseType);
        }

        private void GenerateCodeForRules()
        {
            // The interface rule table is emitted for every template; the element rule table is
            // emitted only for composites.
            this.GenerateCodeForRuleRows(this.CodeGeneratorTemplate.InterfacesRuleTable, "InterfaceRuleTable");
            var compositeTemplate = this.CodeGeneratorTemplate as Templatization.Composite;
            if (compositeTemplate != null)
            {
                this.GenerateCodeForRuleRows(compositeTemplate.TemplatesRuleTable, "ElementRuleTable");
            }
        }

        private void GenerateCodeForRuleRows(Table ruleTable, string ruleTableType)
        {
            // The interface table gets an extra row, numbered 0 and built from each column's
            // Always value, ahead of its data rows; the element table has no such row. With two
            // data rows, the interface table yields InterfaceRuleTableRow0, Row1 and Row2, while
            // the element table yields ElementRuleTableRow1 and Row2.
            if (ruleTableType == "InterfaceRuleTable")
            {
                this.GenerateCodeForRuleRow(ruleTable, ruleTableType, null, 0);
            }

            for (var i = 0; i < ruleTable.Rows.Count; i++)
            {
                var row = ruleTable.Rows[i];
                this.GenerateCodeForRuleRow(ruleTable, ruleTableType, row, i + 1);
            }
        }

        private void GenerateCodeForRuleRow(Table ruleTable, string ruleTableType, Row row, int rowNumber)
        {
            // A null row stands for the extra Always row and is given the identifier Always.
            CodeVariableDeclarationStatement ruleVariable =
                new CodeVariableDeclarationStatement(
                    typeof(RuleRow),
                    ruleTableType + "Row" + rowNumber,
                    new CodeObjectCreateExpression(
                        typeof(RuleRow),
                        new CodePrimitiveExpression(row == null ? "Always" : row.Identifier)));

            this.constructor.Statements.Add(ruleVariable);

            // ruleTableType is also used as the name of the property on this that receives the
            // row, so it picks the table as well as the variable prefix.
            var addRule =
                new CodeMethodInvokeExpression(
                new CodePropertyReferenceExpression(
                    new CodeThisReferenceExpression(),
                    ruleTableType),
                "AddRow",
                new CodeVariableReferenceExpression(ruleVariable.Name));

            this.constructor.Statements.Add(addRule);
            this.GenerateCodeForRuleCells(ruleTable, ruleTableType, row, ruleVariable.Name);
        }

        private void GenerateCodeForRuleCells(Table ruleTable, string ruleTableType, Row row, string rowVariableName)
        {
            // Cells are read by column index, so each row's Cells must line up with the table's
            // Columns.
            for (var i = 0; i < ruleTable.Columns.Count; i++)
            {
                var column = ruleTable.Columns[i];
                // Deferred ports and group interfaces get no rule cell. The loop index still
                // advances, so cell names keep their column position: skipping column 2 gives
                // Row1cell1 and then Row1cell3.
                if (column.Member is DeferredPort)
                {
                    continue;
                }

                var include = column.Member as IncludedPort;
                if (include != null && include.Interface.Type == InterfaceType.Group)
                {
                    continue;
                }

                // The extra Always row takes each column member's Always rule; data rows take the
                // cell value at the same index.
                RuleType type = row == null ? column.Member.Always : row.Cells[i].Value;
                // Interface rules act on the member's IsConnectedParameter and element rules on
                // its SelectionParameter. Both are read from the member's mapped variable, which
                // an earlier step must have declared.
                string propertyToRuleOn = ruleTableType == "InterfaceRuleTable" ? "IsConnectedParameter" : "SelectionParameter";
                var rule = new CodeVariableDeclarationStatement(
                    typeof(RuleCell),
                    rowVariableName + "cell" + (i + 1),
                    new CodeObjectCreateExpression(
                        typeof(RuleCell),
                        new CodeExpression[3]
                        {
                            new CodePrimitiveExpression(column.Member.Identifier),
                            Helper.CreateEnumPropertyReferenceExpression<RuleType>(type),
                            new CodePropertyReferenceExpression(new CodeVariableReferenceExpression(this.variableDeclarationMapping[((IEntity)column.Member).Key]), propertyToRuleOn)
                        }));

                this.constructor.Statements.Add(rule);
                // Build-type interfaces also mark the cell as a build rule.
                if (include != null && include.Interface.Type == InterfaceType.Build)
                {
                    this.constructor.Statements.Add(Helper.CreateCodeAssignStatementForPrimitiveExpression(rule.Name, "IsBuildRule", true));
                }

                this.constructor.Statements.Add(
                    Helper.InvokeSingleParameterMethod(
                        rowVariableName, "AddCell", rule.Name));
            }
        }

        private void GenerateCodeForDefaultRules()
        {
            // Each Include's key is looked up in the map, so the Include must have been declared
            // by GenerateCodeForIncludes as a rule-table column.
            foreach (var template in this.CodeGeneratorTemplate.Elements.OfType<Include>())
            {
                // Only a Default of Always counts as shown. Every other rule type becomes false.
                var show = template.Default == RuleType.Always;
                var expressions = new CodeExpression[]
                {
                    new CodeVariableReferenceExpression(this.variableDeclarationMapping[template.Key]), new CodePrimitiveExpression(show)
                };

                this.constructor.Statements.Add(new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), "AddDefaultValueForElementSelection", expressions));
            }
        }

        private void GenerateCodeForPortOrientation(IncludedPort includedPort)
        {
            // A LeftRight value of Always means Right orientation, and any other value means Left.
            var orientation = includedPort.LeftRight == RuleType.Always ? OrientationType.Right : OrientationType.Left;

            // The included port's variable is looked up by key, so it must already be mapped when
            // this runs.
            this.constructor.Statements.Add(
                new CodeAssignStatement(
                    new CodePropertyReferenceExpression(
                        new CodeVariableReferenceExpression(
                        this.variableDeclarationMapping[includedPort.Key]),
                        "Orientation"),
                    Helper.CreateEnumPropertyReferenceExpression<OrientationType>(orientation)));
        }

        private void GenerateCodeForPosition(Element element)
        {
            // The position is emitted as its ToString text and assigned as a string literal to
            // Position on the mapped variable.
            this.constructor.Statements.Add(Helper.CreateCodeAssignStatementForPrimitiveExpression(this.variableDeclarationMapping[element.Key], "Position", element.Position.ToString()));
        }

        private void GenerateCodeForElements()
        {
            var elementCount = 1;
            // Constituents of the same kind share one nested class. The class name comes from
            // Type, or from Identifier when Type is null, cleaned by CreateGoodClassName.
            var constituents = this.CodeGeneratorTemplate.Elements.OfType<Constituent>();
            foreach (var element in constituents)
            {
                var customClasseName = string.Empty;
                bool classExists = false;
                // A matching class only gets the pins it still lacks. Names in the map are unique,
                // because a class is only created when no match exists, so at most one key
                // matches.
                foreach (var customElementClass in this.elementClassParameterMapping.Keys)
                {
                    if (customElementClass.Name == Helper.CreateGoodClassName(element.Type ?? element.Identifier))
                    {
                        this.GenerateCodeForAdditionElementProperties(customElementClass, element);
                        classExists = true;
                        customClasseName = customElementClass.Name;
                    }
                }

                if (!classExists)
                {
                    customClasseName = this.GenerateElementClass(element);
                }

                // Each constituent becomes elementN, constructed with its own identifier even when
                // the class is shared.
                var elementVariableName = "element" + elementCount++;
                var elementDeclaration =
                    new CodeVariableDeclarationStatement(
                        customClasseName,
                        elementVariableName,
                        new CodeObjectCreateExpression(
                            customClasseName,
                            new CodePrimitiveExpression(element.Identifier)));

                this.constructor.Statements.Add(elementDeclaration);
                // Mapped before GenerateCodeForPosition, which looks the variable up by this key.
                this.variableDeclarationMapping.Add(element.Key, elementVariableName);
                this.GenerateCodeForPosition(element);
                this.constructor.Statements.Add(
                    Helper.InvokeSingleParameterThisMethod(
                        "AddObject", elementVariableName));
            }
        }

        private void GenerateCodeForAdditionElementProperties(CodeTypeDeclaration elementClass, Constituent element)
        {
            // A generated element class has one constructor, the one built by
            // GenerateCodeForElementConstructor, so First picks it.
            var elementConstructor = elementClass.Members.OfType<CodeConstructor>().First();
            foreach (var pin in element.Members.OfType<Pin>())
            {
                if (!this.elementClassParameterMapping[elementClass].Contains(pin.Identifier))
                {
                    // New parameters continue the numbering from the declarations already in the
                    // constructor: with param1 to param3 present, the next missing pin becomes
                    // param4.
                    var parameterName = "param" + (elementConstructor.Statements.OfType<CodeVariableDeclarationStatement>().Count() + 1);
                    CodeVariableDeclarationStatement parameterDeclaration =
                        Helper.CreateParameterVariableDeclaration<Solver.Parameter>(
                            parameterName,
                            pin.Identifier,
                            pin.Type,
                            null,
                            null);

                    elementConstructor.Statements.Add(parameterDeclaration);
                    elementConstructor.Statements.Add(
                        Helper.InvokeSingleParameterThisMethod(
                            "AddParameter",
                            parameterDeclaration.Name));

                    // Recorded so that a later constituent does not add the same pin again.
                    this.elementClassParameterMapping[elementClass].Add(pin.Identifier);
                }
            }
        }

        private string GenerateElementClass(Constituent element)
        {
            // A public sealed class nested in the generated solver class and deriving from
            // ParticipantElement.
            var elementClass = new CodeTypeDeclaration(Helper.CreateGoodClassName(element.Type ?? element.Identifier))
            {
                IsClass = true,
                TypeAttributes = TypeAttributes.Public | TypeAttributes.Sealed
            };

            elementClass.BaseTypes.Add(typeof(ParticipantElement));
            this.TargetClass.Members.Add(elementClass);
            // The empty pin set is registered before the constructor is generated, because
            // GenerateCodeForElementParameters adds to it.
            this.elementClassParameterMapping.Add(elementClass, new HashSet<string>());
            this.GenerateCodeForElementConstructor(element, elementClass);
            // ClassName and Type come from the constituent that first created the class;
            // constituents that reuse it later do not change them.
            GenerateCodeForElementProperties(element, elementClass);
            return elementClass.Name;
        }

        private void GenerateCodeForElementConstructor(Constituent element, CodeTypeDeclaration elementClass)
        {
            var elementConstructor = new CodeConstructor { Attributes = MemberAttributes.Public };
            // The nested class constructor takes an identifier and passes it straight to
            // ParticipantElement.
            elementConstructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("identifier"));
            elementConstructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "identifier"));
            this.GenerateCodeForElementParameters(element, elementClass, elementConstructor);
            elementClass.Members.Add(elementConstructor);
        }

        private static void GenerateCodeForElementProperties(Constituent element, CodeTypeDeclaration elementClass)
        {
            // ClassName reports the constituent's run-time type name, and Type reports its Type
            // value, which may be null.
            elementClass.Members.Add(Helper.CreateAbstractProperty("ClassName", typeof(string), element.GetType().FullName));
            elementClass.Members.Add(Helper.CreateAbstractProperty("Type", typeof(string), element.Type));
        }

        private void GenerateCodeForElementParameters(Constituent element, CodeTypeDeclaration elementClass, CodeConstructor elementConstructor)
        {
            var paramCount = 1;
            // Each pin becomes param1, param2 and so on: a Solver.Parameter with the pin's
            // identifier and type, no default and no category, added with AddParameter.
            foreach (var pin in element.Members.OfType<Pin>())
            {
                var parameterName = "param" + paramCount;
                CodeVariableDeclarationStatement parameterDeclaration =
                    Helper.CreateParameterVariableDeclaration<Solver.Parameter>(
                        parameterName,
                        pin.Identifier,
                        pin.Type,
                        null,
                        null);

                elementConstructor.Statements.Add(parameterDeclaration);
                elementConstructor.Statements.Add(
                    Helper.InvokeSingleParameterThisMethod(
                        "AddParameter",
                        parameterDeclaration.Name));

                this.elementClassParameterMapping[elementClass].Add(pin.Identifier);
                paramCount++;
            }
        }
    }
}
