using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;

using Interface = JaldeMex.ProcessExpert.Templatization.Interface;
using Parameter = JaldeMex.ProcessExpert.Solver.Parameter;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// Generates the class for the interface.
    /// </summary>
    public class InterfaceCodeGenerator : CodeGeneratorBase
    {
        /// <summary>
        /// Contains role dependency info.
        /// </summary>
        private Dictionary<Pin, Pin> dependencyInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="InterfaceCodeGenerator"/> class.
        /// </summary>
        /// <param name="interface">The interface entity.</param>
        public InterfaceCodeGenerator(Interface @interface)
            : base(@interface)
        {
            // The map is built once here, before any code is generated, and reads the interface's
            // ports, so the interface must already hold its ports and their pins.
            BuildDependencyInfo();
        }

        /// <summary>
        /// Gets base type references.
        /// </summary>
        protected override CodeTypeReferenceCollection BaseTypes
        {
            // Generated interface classes derive from the solver's Interface type, which declares
            // the abstract members overridden below.
            get { return new CodeTypeReferenceCollection { new CodeTypeReference(typeof(Solver.Interface)) }; }
        }

        /// <summary>
        /// Gets the entity on which we are generating code.
        /// </summary>
        private Interface CodeGeneratorInterface
        {
            // Returns null if the entity given to the base is not a templatization Interface;
            // every member here dereferences it without a check.
            get { return CodeGeneratorEntity as Interface; }
        }

        /// <summary>
        /// Generates code.
        /// </summary>
        protected override void GenerateCode()
        {
            // generate method to build dependency
            GenerateCodeForDependency();

            // generate code for all the properties of interface.
            GenerateCodeForProperties();

            // generate code for port A
            var portCodeGenerator = new PortCodeGenerator(CodeGeneratorInterface, TargetClass, CodeGeneratorInterface.A);
            // Port A is generated first, so its nested class and compiled templates come before
            // those of port B.
            portCodeGenerator.Generate();
            // Templates compiled for the port's nested parts are collected here so the caller sees
            // them along with the interface's own.
            NewCompiledTemplates.AddRange(portCodeGenerator.NewCompiledTemplates);

            // generate code for port B
            portCodeGenerator = new PortCodeGenerator(CodeGeneratorInterface, TargetClass, CodeGeneratorInterface.B);
            portCodeGenerator.Generate();
            NewCompiledTemplates.AddRange(portCodeGenerator.NewCompiledTemplates);

            // Raised only after both ports are generated, so listeners see the complete source for
            // the interface.
            OnSourceCodeGenerated();
        }

        /// <summary>
        /// Builds up the dependency info.
        /// </summary>
        private void BuildDependencyInfo()
        {
            // Keyed by the input pin, so two output pins that resolve to the same input pin make
            // Add throw an ArgumentException.
            dependencyInfo = new Dictionary<Pin, Pin>();
            foreach (Port roleEntity in CodeGeneratorInterface.Elements.OfType<Port>())
            {
                // for each output type pin in the port, find the originating input type pin.
                foreach (var pin in roleEntity.Members.OfType<Elementary>().Where(pin => pin.Direction == DirectionType.Output))
                {
                    // An output pin with no dependent input pin on the other side is skipped and
                    // gets no entry.
                    var inputPin = TemplatizationHelper.FindDependentPin(CodeGeneratorInterface, pin);
                    if (inputPin == null)
                    {
                        continue;
                    }

                    // The map goes from the input pin to the output pin that feeds it, the reverse
                    // of the order used in the generated BuildDependency.
                    dependencyInfo.Add(inputPin, pin);
                }
            }
        }

        /// <summary>
        /// Generates code for the BuildDependency method.
        /// </summary>
        private void GenerateCodeForDependency()
        {
            // The generated override is protected and returns a map from each output parameter to
            // the input parameter it feeds.
            var buildDependency = new CodeMemberMethod
                                      {
                                          Attributes =
                                              MemberAttributes.Family
                                              | MemberAttributes.Override,
                                          Name = "BuildDependency",
                                          ReturnType =
                                              new CodeTypeReference(
                                              typeof(
                                              Dictionary
                                              <Parameter,
                                              Parameter>))
                                      };

            // The parameter names "roleA" and "roleB" must match the strings used by
            // CreateDependencyCode, which refers to them by name.
            var roleAParameter = new CodeParameterDeclarationExpression(typeof (Role), "roleA");
            var roleBParameter = new CodeParameterDeclarationExpression(typeof (Role), "roleB");
            buildDependency.Parameters.Add(roleAParameter);
            buildDependency.Parameters.Add(roleBParameter);

            // Dictionary<Parameter,Parameter> result = new System.Collections.Generic.Dictionary<Parameter, Parameter>();
            var dictionaryDeclaration =
                new CodeVariableDeclarationStatement(typeof(Dictionary<Parameter, Parameter>), "result",
                    new CodeSnippetExpression(string.Format(CultureInfo.InvariantCulture, "new System.Collections.Generic.Dictionary<{0}, {0}>()", typeof(Parameter).FullName)));
            // A snippet is used so the generated code spells out the full name of the solver
            // Parameter type, whatever namespaces the generated file imports.
            buildDependency.Statements.Add(dictionaryDeclaration);

            // The Add calls must sit between the declaration of "result" and the return statement.
            CreateDependencyCode(buildDependency);

            // return result
            buildDependency.Statements.Add(new CodeMethodReturnStatement(new CodeVariableReferenceExpression(dictionaryDeclaration.Name)));

            // Added to the class being generated for the interface, the same class that the port
            // generators are given.
            TargetClass.Members.Add(buildDependency);
        }

        /// <summary>
        /// Generates code for all the dependent outputs and inputs.
        /// Example:
        ///             result.Add(roleA.GetParameter("UKE"), roleB.GetParameter("UK"));
        /// Here "UKE" is output of one port and "UK" is input to other port.
        /// </summary>
        /// <param name="buildDependency">The "BuildDependency" method code declaration.</param>
        private void CreateDependencyCode(CodeMemberMethod buildDependency)
        {
            // Walks the same ports and the same output pins as BuildDependencyInfo, so both agree
            // on which pairs exist.
            foreach (Port roleEntity in CodeGeneratorInterface.Elements.OfType<Port>())
            {
                // The output is read from the port's own role and the input from the opposite
                // role; a port whose role is not A is treated as B.
                var portAInstance = roleEntity.Role == RoleType.A ? "roleA" : "roleB";
                var portBInstance = roleEntity.Role == RoleType.A ? "roleB" : "roleA";
                foreach (var pin in roleEntity.Members.OfType<Elementary>().Where(pin => pin.Direction == DirectionType.Output))
                {
                    // An output pin with no dependent input pin produces no Add call in the
                    // generated method.
                    var inputPin = TemplatizationHelper.FindDependentPin(CodeGeneratorInterface, pin);
                    if (inputPin == null)
                    {
                        continue;
                    }

                    // Each pair becomes result.Add(ownRole.GetParameter(output),
                    // otherRole.GetParameter(input)); a duplicate output key would throw when the
                    // generated method runs.
                    var parameters = new CodeExpression[]
                                         {
                                                 Helper.InvokeGetParameterMethod
                                                     (portAInstance, pin.Identifier),
                                                     Helper.
                                                     InvokeGetParameterMethod
                                                     (portBInstance,
                                                      inputPin.Identifier)
                                         };
                    buildDependency.Statements.Add(
                        new CodeMethodInvokeExpression
                            (
                            new CodeVariableReferenceExpression(
                                "result"),
                            "Add", parameters));
                }
            }
        }

        /// <summary>
        /// Generates code for the properties of interface
        /// </summary>
        private void GenerateCodeForProperties()
        {
            // Each property becomes an override that returns the template value fixed at
            // generation time.
            GenerateCodeForAbstractProperty("TemplateId", typeof(long), CodeGeneratorInterface.Key);
            GenerateCodeForAbstractProperty("TemplateIdentifier", typeof(string), CodeGeneratorInterface.Identifier);
            // The version is stored as its string form, not as a version object.
            GenerateCodeForAbstractProperty("TemplateVersion", typeof(string), CodeGeneratorInterface.Version.ToString());
            GenerateCodeForAbstractProperty("TemplateDescription", typeof(string), CodeGeneratorInterface.Description);
            // Records the runtime type name of the template entity, not the solver type.
            GenerateCodeForAbstractProperty("TemplateType", typeof(string), CodeGeneratorInterface.GetType().ToString());
            GenerateCodeForAbstractProperty("Type", typeof(InterfaceType), CodeGeneratorInterface.Type);
        }
    }
}
