using System;
using System.Collections.Generic;
using System.CodeDom;
using System.Text.RegularExpressions;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// This contains helper methods for the CodeGenerator.
    /// </summary>
    internal class Helper
    {
        public static string CreateGoodClassName(string name)
        {
            string newName = name;
            // Each run of characters outside ASCII letters, digits and underscore becomes one
            // underscore, e.g. "T1-2:3" becomes "T1_2_3". A leading digit is kept, so callers add
            // a letter prefix.
            var rx = new Regex("[^a-zA-Z0-9_]+");
            newName = rx.Replace(newName, "_");
            return newName;
        }

        public static CodeMethodInvokeExpression InvokeGetParameterMethod(string solverObjectName, string parameterName)
        {
            // Emits solverObjectName.GetParameter("parameterName"), with the name written as a
            // string literal.
            return new CodeMethodInvokeExpression(
                 new CodeVariableReferenceExpression(solverObjectName),
                     "GetParameter",
                            new CodePrimitiveExpression(parameterName));
        }


        public static CodeMethodInvokeExpression InvokeGetObjectMethod(string solverObjectName, string objectType, string parameterName)
        {
            // The generic argument is put into the method name as text, emitting
            // solverObjectName.GetObject<objectType>("parameterName").
            return new CodeMethodInvokeExpression(
                 new CodeVariableReferenceExpression(solverObjectName),
                 "GetObject<" + objectType + ">",
                 new CodePrimitiveExpression(parameterName));
        }

        public static CodePropertyReferenceExpression CreateEnumPropertyReferenceExpression<T>(Enum enumValue)
        {
            // Emits the enum member as TypeFullName.Member, so the generated code needs no using
            // directive for the enum's namespace.
            return new CodePropertyReferenceExpression(new CodeVariableReferenceExpression(typeof(T).FullName), enumValue.ToString());
        }

        /// <summary>
        /// Creates an expression that looks like <code>abc.SetParameter(pqr)</code> on the target
        /// targetObject should be "abc"
        /// method name should be the name of the method, in this case "SetParameter"
        /// variableRefernece should be pointer that you want passed into the function, in this case "pqr"
        /// </summary>
        /// <param name="methodName">the name of method </param>
        /// <param name="variableReference">a variable reference</param>
        public static CodeMethodInvokeExpression InvokeSingleParameterMethod(string targetObject, string methodName, string variableReference)
        {
            return new CodeMethodInvokeExpression(
                                      new CodeVariableReferenceExpression(targetObject),
                                      methodName,
                                      new CodeVariableReferenceExpression(variableReference));
        }

        /// <summary>
        /// Creates an expression that looks like <code>abc.SetParameter(pqr)</code> on the target
        /// targetObject should be "abc"
        /// method name should be the name of the method, in this case "SetParameter"
        /// primitiveParameter should be the object passed in the method call. In this case it's pqr
        /// </summary>
        /// <param name="methodName">the name of method </param>
        /// <param name="primitiveParameter">a primitive value</param>
        public static CodeMethodInvokeExpression InvokeSinglePrimitiveParameterMethod(string targetObject, string methodName, object primitiveParameter)
        {
            return new CodeMethodInvokeExpression(
                new CodeVariableReferenceExpression(targetObject),
                methodName,
                new CodePrimitiveExpression(primitiveParameter));
        }

        public static CodeMethodInvokeExpression InvokePrimitiveParameterThisMethod(string methodName, string primitiveParameter)
        {
            return new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), methodName, new CodePrimitiveExpression(primitiveParameter));
        }

        public static CodeMethodInvokeExpression InvokeSingleParameterThisMethod(string methodName, string variableReference)
        {
            return new CodeMethodInvokeExpression(new CodeThisReferenceExpression(), methodName, new CodeVariableReferenceExpression(variableReference));
        }

        public static CodeAssignStatement CreateCodeAssignStatementForPrimitiveExpression(string variableName, string propertyName, object value)
        {
            return new CodeAssignStatement(
                                    new CodePropertyReferenceExpression(new CodeVariableReferenceExpression(variableName), propertyName),
                                    new CodePrimitiveExpression(value));
        }

        /// <summary>
        /// Contruct Parameter objects for Explicit and Abstarct parameters  </summary>
        public static CodeVariableDeclarationStatement CreateParameterVariableDeclaration<T>(string variableName, string identifier, CanonicalType type, string value, string category)
        {
            // Constructor arguments are positional: identifier, type, then optional value, then
            // optional category.
            var exps = new List<CodeExpression>()
            {
                new CodePrimitiveExpression(identifier),
                CreateEnumPropertyReferenceExpression<CanonicalType>(type)
            };
            // The value is added whenever a category follows, even if it is null, so the category
            // always lands in the fourth position.
            if (value != null || !string.IsNullOrEmpty(category))
            {
                exps.Add(new CodePrimitiveExpression(value));
            }
            if (!string.IsNullOrEmpty(category))
            {
                exps.Add(new CodePrimitiveExpression(category));
            }

            return new CodeVariableDeclarationStatement(
                 typeof(T),
                          variableName,
                                        new CodeObjectCreateExpression(typeof(T), exps.ToArray())
                                            );
        }


        public static CodeVariableDeclarationStatement CreateSolverObjectVariableDeclaration(string className, string variableName, string identifier)
        {
            return new CodeVariableDeclarationStatement(
                                     className,
                                     variableName,
                                            new CodeObjectCreateExpression(
                                                    className,
                                                    new CodePrimitiveExpression(identifier)
                                                    )
                                                   );
        }

        /// <summary>
        /// Creates an overriding property that returns the value of a template's abstract property. </summary>
        public static CodeMemberProperty CreateAbstractProperty(string propertyName, Type propertyType, object propertyValue)
        {
            var property = new CodeMemberProperty
            {
                Type = new CodeTypeReference(propertyType),
                Attributes = MemberAttributes.Public | MemberAttributes.Override,
                Name = propertyName
            };
            if (propertyType.IsEnum)
            {
                // Enum values are emitted as TypeFullName.Member, because CodePrimitiveExpression
                // cannot represent an enum.
                property.GetStatements.Add(new CodeMethodReturnStatement(new CodePropertyReferenceExpression(new CodeVariableReferenceExpression(propertyType.FullName), propertyValue.ToString())));
            }
            else
            {
                property.GetStatements.Add(new CodeMethodReturnStatement(new CodePrimitiveExpression(propertyValue)));
            }
            return property;
        }
    }
}
