using System;
using System.IO;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using System.CodeDom;
using System.Reflection;
using System.CodeDom.Compiler;
using System.Security.Permissions;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
    /// <summary>
    /// This class serves as a code generator base class for Solver Code Generator. It generates the code for Solver object.
    /// </summary>
    public abstract class CodeGeneratorBase
    {
        #region Fields/Properties
        /// <summary>
        /// Called by Generate after InitClass, so TargetClass already exists when it runs.
        /// </summary>
        protected abstract void GenerateCode();

        /// <summary>
        /// The Entity used to create this code generator.
        /// </summary>
        /// <value>The code generator entity.</value>
        public IEntity CodeGeneratorEntity { get; private set; }
        /// <summary>
        /// The newly created template class.
        /// </summary>
        public List<CompiledTemplate> NewCompiledTemplates { get; private set; }

        protected virtual CodeTypeReferenceCollection BaseTypes
        {
            get { return new CodeTypeReferenceCollection(); }
        }

        /// <summary>
        /// Gets the target class.
        /// </summary>
        /// <value>The target class.</value>
        protected CodeTypeDeclaration TargetClass { get; private set; }

        /// <summary>
        /// Gets the target unit.
        /// </summary>
        /// <value>The target unit.</value>
        protected CodeCompileUnit TargetUnit { get; private set; }
        #endregion
        #region Events

        /// <summary>
        /// Raised when a source code template is generated
        /// </summary>
        public event Action<object> GeneratedSourceCode;
        #endregion

        protected CodeGeneratorBase(Entity entity)
        {
            this.CodeGeneratorEntity = entity;
        }

        /// <summary>
        /// Generates this instance.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public void Generate()
        {
            // Reset on every Generate call; included generators add their templates to this list.
            this.NewCompiledTemplates = new List<CompiledTemplate> { };

            this.InitClass();
            this.GenerateCode();
            // The result of this call is discarded; the name was already fixed in InitClass.
            this.CreateClassName();
            this.SaveToFile();

        }

        private void InitClass()
        {
            this.TargetUnit = new CodeCompileUnit();
            var cns = new CodeNamespace(CompiledTemplate.Namespace);
            cns.Imports.Add(new CodeNamespaceImport("System"));
            cns.Imports.Add(new CodeNamespaceImport("System.Collections.Generic"));
            // The class name comes from the entity key, so it is stable across runs and matches
            // the name recorded in the catalogue.
            this.TargetClass = new CodeTypeDeclaration(this.CreateClassName())
            {
                IsClass = true,
                TypeAttributes = TypeAttributes.Public | TypeAttributes.Sealed
            };
            this.TargetClass.BaseTypes.AddRange(this.BaseTypes);
            cns.Types.Add(this.TargetClass);
            this.TargetUnit.Namespaces.Add(cns);
        }


        /// <summary>
        /// Saves the file.
        /// </summary>
        [System.Security.SecurityCritical]
        private void SaveToFile()
        {
            // The catalogue entry is created before the file is written, because the file path
            // comes from it.
            var templ = Domain.CreateCompileTemplate(this.CodeGeneratorEntity.Key, this.TargetClass.Name);

            // Choose one provider and generate code.
            using (CodeDomProvider provider = CodeDomProvider.CreateProvider("CSharp"))
            {
                CodeGeneratorOptions options = new CodeGeneratorOptions();
                options.BracingStyle = "C";

                // StreamWriter overwrites any existing file, so regenerating a template replaces
                // its source.
                using (StreamWriter sourceWriter = new StreamWriter(templ.SourceCodePath))
                {
                    provider.GenerateCodeFromCompileUnit(this.TargetUnit, sourceWriter, options);
                }

                this.NewCompiledTemplates.Add(templ);
            }
        }

        private string CreateClassName()
        {
            return Helper.CreateGoodClassName("T" + this.CodeGeneratorEntity.Key.ToString());
        }

        /// <summary>
        /// Raises the <see cref="GeneratedSourceCode"/> event.
        /// </summary>
        protected void OnSourceCodeGenerated()
        {
            Action<object> events = this.GeneratedSourceCode;
            if (events != null)
            {
                events(this.CodeGeneratorEntity);
            }
        }

        /// <summary>
        /// Code gen to fetch the value of a Templates abstract property.     
        /// </summary>
        protected void GenerateCodeForAbstractProperty(string propertyName, Type propertyType, object propertyValue)
        {
            this.TargetClass.Members.Add(Helper.CreateAbstractProperty(propertyName, propertyType, propertyValue));
        }

        protected CompiledTemplate GenerateCodeForInclude(Entity target, BaseTemplate template)
        {
            var result = Domain.GetCompiledTemplate(target.Key);
            // A missing or duplicate entry is generated again; otherwise the cached compiled
            // template is reused.
            if (result == null || result.EntityState == EntityState.Duplicate)
            {
                CodeGeneratorBase cgf;
                if (template is Interface)
                {
                    cgf = new InterfaceCodeGenerator(template as Interface);
                }
                else
                {
                    cgf = new TemplateCodeGenerator(template as Template);
                }

                // The child generator forwards to this generator's current subscribers, and they
                // are detached after Generate so the child holds no handlers. If Generate throws,
                // they stay attached.
                cgf.GeneratedSourceCode += this.GeneratedSourceCode;
                cgf.Generate();

                cgf.GeneratedSourceCode -= this.GeneratedSourceCode;
                this.NewCompiledTemplates.AddRange(cgf.NewCompiledTemplates);

                // The entry is looked up again after generation; it is assumed the child generator
                // registered it under target.Key.
                result = Domain.GetCompiledTemplate(target.Key);
            }

            return result;
        }
    }
}
