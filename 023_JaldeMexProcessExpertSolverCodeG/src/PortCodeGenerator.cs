using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Linq;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;

using Interface = JaldeMex.ProcessExpert.Templatization.Interface;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// Implements the code generation for the port entity of the interface.
    /// </summary>
    public class PortCodeGenerator : CodeGeneratorBase
    {
        /// <summary>
        /// Interface to which this port belongs.
        /// </summary>
        private readonly Interface codeGeneratorInterface;

        /// <summary>
        /// Contains the declaration of the nested class which will represent the interface entity.
        /// </summary>
        private readonly CodeTypeDeclaration interfaceClass;

        /// <summary>
        /// Contains mapping from template members which are transformed to variable names.
        /// Added as because we cannot store the transform results in template members.
        /// </summary>
        private Dictionary<string, string> variableDeclarationMapping;

        /// <summary>
        /// The constructor for port interface.
        /// </summary>
        private CodeConstructor constructor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PortCodeGenerator"/> class.
        /// </summary>
        /// <param name="interface">Parent interface.</param>
        /// <param name="interfaceClass">Nested interface class declaration.</param>
        /// <param name="port">Port entity for which source code will be generated.</param>
        public PortCodeGenerator(Interface @interface, CodeTypeDeclaration interfaceClass, Port port)
            : base(port)
        {
            // The parent interface is needed to look up source transforms, dependent pins and the
            // rule table for this port's role.
            codeGeneratorInterface = @interface;
            // The interface's generated class is used only to name the type that the generated
            // constructor creates.
            this.interfaceClass = interfaceClass;
        }

        /// <summary>
        /// Gets base type references.
        /// </summary>
        protected override CodeTypeReferenceCollection BaseTypes
        {
            // Generated port classes derive from the solver's Role type.
            get { return new CodeTypeReferenceCollection { new CodeTypeReference(typeof(Role)) }; }
        }

        /// <summary>
        /// Gets the entity on which we are generating code.
        /// </summary>
        private Port CodeGeneratorPort
        {
            // Returns null if the entity given to the base is not a Port.
            get { return CodeGeneratorEntity as Port; }
        }

        /// <summary>
        /// Generates code.
        /// </summary>
        protected override void GenerateCode()
        {
            // The map is rebuilt on every Generate call, so names from an earlier run never leak
            // into the next one.
            variableDeclarationMapping = new Dictionary<string, string>();

            // generate constructor
            GenerateCodeForConstructor();

            // generate code for all properties of interface
            GenerateCodeForProperties();

            // The mapping is only needed while the constructor's rule cells are being built.
            variableDeclarationMapping.Clear();
        }

        /// <summary>
        /// Generates code for constructor.
        /// </summary>
        private void GenerateCodeForConstructor()
        {
            // The generated constructor takes the role identifier and passes it on to the base
            // Role constructor.
            constructor = new CodeConstructor { Attributes = MemberAttributes.Public };

            // add base constructor arguments to the constructor.
            constructor.BaseConstructorArgs.Add(new CodeVariableReferenceExpression("identifier"));
            // The parameter name must match the "identifier" reference passed to the base
            // constructor above.
            constructor.Parameters.Add(new CodeParameterDeclarationExpression(typeof(string), "identifier"));

            // add statement for interface reference creation
            var interfaceReference = new CodeFieldReferenceExpression(new CodeThisReferenceExpression(), "Interface");
            // Each port instance creates its own interface object, using the fixed
            // compiled-templates namespace plus the interface class name.
            var createInterface = new CodeAssignStatement(interfaceReference, new CodeObjectCreateExpression("JaldeMex.ProcessExpert.CompiledTemplates.Code." + interfaceClass.Name));
            constructor.Statements.Add(createInterface);

            // Pins and nested parts must be declared before the rules, because each rule cell
            // refers to their variables through variableDeclarationMapping.
            GenerateCodeForElementaryPins();
            GenerateCodeForNestedPins();
            GenerateCodeForRules();

            TargetClass.Members.Add(constructor);
        }

        /// <summary>
        /// Generates code for the elementary pins in interface entities.
        /// </summary>
        private void GenerateCodeForElementaryPins()
        {
            // Variables are numbered from 1 in member order, for example parameter1 and
            // parameter2, so names stay unique within the constructor.
            int paramCount = 1;
            foreach (Elementary pin in CodeGeneratorPort.Members.OfType<Elementary>())
            {
                // The transform type is added as a fourth constructor argument only when the pin
                // has a source transform.
                var transform = TemplatizationHelper.FindSourceTransform(codeGeneratorInterface, pin);
                var parameters = new List<CodeExpression>
                                     {
                                         new CodePrimitiveExpression(pin.Identifier),
                                         Helper.CreateEnumPropertyReferenceExpression<CanonicalType>(pin.Type),
                                         Helper.CreateEnumPropertyReferenceExpression<DirectionType>(pin.Direction)
                                     };

                if (transform != null)
                {
                    parameters.Add(Helper.CreateEnumPropertyReferenceExpression<TransformationType>(transform.Type()));
                }

                // code for statement
                var parameterName = "parameter" + paramCount;
                var paramDeclaration = new CodeVariableDeclarationStatement(
                    typeof(InterfaceParameter), parameterName, new CodeObjectCreateExpression(typeof(InterfaceParameter), parameters.ToArray()));

                // A pin identifier that appears twice in the port makes Add throw here.
                variableDeclarationMapping.Add(pin.Identifier, parameterName);
                constructor.Statements.Add(paramDeclaration);

                // code for statement which adds the declared parameter to the collection.
                constructor.Statements.Add(Helper.InvokeSingleParameterThisMethod("AddParameter", paramDeclaration.Name));

                // add isconnected parameter.
                if (pin.Direction == DirectionType.Input)
                {
                    // create independent is connected variable
                    var inputPinIsConnectedParam = new CodeVariableDeclarationStatement(
                        typeof(IsConnectedParameter),
                        paramDeclaration.Name + "Connection",
                        new CodeObjectCreateExpression(typeof(IsConnectedParameter), new CodePrimitiveExpression("$IsConnected." + pin.Identifier)));
                    // Each input pin gets its own "$IsConnected.<pin>" parameter, declared as the
                    // pin's variable name plus "Connection".
                    constructor.Statements.Add(inputPinIsConnectedParam);

                    // add is connected parameter in collection
                    constructor.Statements.Add(Helper.InvokeSingleParameterThisMethod("AddParameter", inputPinIsConnectedParam.Name));

                    // Add dependent
                    constructor.Statements.Add(Helper.InvokeSingleParameterMethod(paramDeclaration.Name, "AddDependent", inputPinIsConnectedParam.Name));
                }

                // The counter goes up for every pin, inputs and outputs alike.
                paramCount++;
            }
        }

        /// <summary>
        /// Generates code for the nested members.
        /// </summary>
        private void GenerateCodeForNestedPins()
        {
            // Nested parts are numbered on their own, from include1 upward.
            int includeCount = 1;
            foreach (Nested nested in CodeGeneratorPort.Members.OfType<Nested>())
            {
                // The include is generated first, so its full class name is known before the
                // variable is declared.
                var includeType = GenerateCodeForInclude(nested.Target, nested.Interface).FullClassName;
                var includeName = "include" + includeCount;
                var variableDeclaration = Helper.CreateSolverObjectVariableDeclaration(includeType, includeName, nested.Identifier);

                // Nested identifiers share the mapping with pin identifiers, so a nested part with
                // the same identifier as a pin makes Add throw.
                variableDeclarationMapping.Add(nested.Identifier, includeName);
                constructor.Statements.Add(variableDeclaration);

                // code for statement which adds the declared network to the collection.
                constructor.Statements.Add(Helper.InvokeSingleParameterThisMethod("AddObject", variableDeclaration.Name));
                includeCount++;
            }
        }

        /// <summary>
        /// Generate code for the properties of interface
        /// </summary>
        private void GenerateCodeForProperties()
        {
            GenerateCodeForAbstractProperty("RoleId", typeof(long), CodeGeneratorPort.Key);
            GenerateCodeForAbstractProperty("RoleIdentifier", typeof(string), CodeGeneratorPort.Identifier);
            GenerateCodeForAbstractProperty("RoleType", typeof(RoleType), CodeGeneratorPort.Role);
            // Throws if the port's cardinality has no value.
            GenerateCodeForAbstractProperty("Cardinality", typeof(uint), CodeGeneratorPort.Cardinality.Value);
        }

        /// <summary>
        /// Generates code for rules.
        /// An "Always" row is generated first, followed by one row for each rule in the
        /// rule table that belongs to the role of this port.
        /// </summary>
        private void GenerateCodeForRules()
        {
            // Port A uses RuleTableA; any other role uses RuleTableB.
            var ruleTable = CodeGeneratorPort.Role == RoleType.A
                              ? codeGeneratorInterface.RuleTableA
                              : codeGeneratorInterface.RuleTableB;

            // The "Always" row is always declared as row0, ahead of the table's rows, which become
            // row1 onward.
            GenerateCodeForRuleRow(ruleTable, null, 0);

            // for each rule in table
            for (int index = 0; index < ruleTable.Rows.Count; index++)
            {
                var row = ruleTable.Rows[index];
                // The row number is shifted by one so that a table row never collides with row0.
                GenerateCodeForRuleRow(ruleTable, row, index + 1);
            }
        }

        /// <summary>
        /// Generates code for one rule row.
        /// </summary>
        /// <param name="ruleTable">Rule table for the port.</param>
        /// <param name="row">The row for which code is being generated, null means it's "Always" row.</param>
        /// <param name="rowNumber">Index of the row.</param>
        private void GenerateCodeForRuleRow(Table ruleTable, Row row, int rowNumber)
        {
            // Create the RuleRow class for the identifier.
            var ruleRow = new CodeVariableDeclarationStatement(typeof(RuleRow), "row" + rowNumber,
                new CodeObjectCreateExpression(typeof(RuleRow), new CodePrimitiveExpression(row == null ? "Always" : row.Identifier)));
            // Rows are added to ElementRuleTable in the same order they are generated.
            constructor.Statements.Add(ruleRow);

            // add row to the table.
            constructor.Statements.Add(new CodeMethodInvokeExpression(
                new CodePropertyReferenceExpression(new CodeThisReferenceExpression(), "ElementRuleTable"),
                "AddRow", new CodeVariableReferenceExpression(ruleRow.Name)));

            // generate code for row cells
            GenerateCodeForRuleCells(ruleTable, row, ruleRow.Name);
        }

        /// <summary>
        /// For rule rows generates cell, while for always rule row simply create the rule cell with value as read from the template.
        /// Here we are assuming that always rule row has all cell with always rule row.
        /// </summary>
        /// <param name="ruleTable">Rule table for the port.</param>
        /// <param name="row">The row for which code is being generated, only if it's not always row.</param>
        /// <param name="rowVariableName">Row variable name.</param>
        private void GenerateCodeForRuleCells(Table ruleTable, Row row, string rowVariableName)
        {
            for (int cellIndex = 0; cellIndex < ruleTable.Columns.Count; cellIndex++)
            {
                var column = ruleTable.Columns[cellIndex];
                // The "Always" row takes each column member's Always value; a real row takes the
                // cell at the same column index, so each row must have at least as many cells as
                // the table has columns.
                var ruleType = row == null ? column.Member.Always : row.Cells[cellIndex].Value;

                // The column's member must be a pin or nested part of this port; otherwise the
                // mapping lookup below throws KeyNotFoundException.
                var memberIdentifier = column.Member.Identifier;

                var parameters = new CodeExpression[]
                {
                                            new CodePrimitiveExpression(memberIdentifier),
                                            Helper.CreateEnumPropertyReferenceExpression<RuleType>(ruleType),
                                            new CodeVariableReferenceExpression(variableDeclarationMapping[memberIdentifier])
                };

                // Cell variables are named after the row and column, for example row2cell3, so
                // they stay unique across every row in the constructor.
                var ruleCellDeclaration =
                    new CodeVariableDeclarationStatement(typeof(RuleCell), rowVariableName + "cell" + (cellIndex + 1),
                    new CodeObjectCreateExpression(typeof(RuleCell), parameters));

                constructor.Statements.Add(ruleCellDeclaration);

                constructor.Statements.Add(Helper.InvokeSingleParameterMethod(rowVariableName, "AddCell", ruleCellDeclaration.Name));
            }
        }
    }
}
