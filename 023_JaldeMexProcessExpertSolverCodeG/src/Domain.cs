using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IdentityModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security;
using Microsoft.CSharp;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Events;
using Action= System.Action;

namespace JaldeMex.ProcessExpert.SolverCodeGenerator
{
	[SuppressMessage("PESRules.PESStyleRules", "SE2001:MinCommentRatio", Justification = "Necesary comments are included.")]
	public static class Domain
	{
	    /// <summary>
	    /// A process-wide cache keyed by template key. It only ever grows here: entries are not
	    /// removed, even when a template is deleted.
	    /// </summary>
	    private static readonly Dictionary<long,CompiledTemplate> LoadedTemplates = new Dictionary<long, CompiledTemplate>();

	    /// <summary>
	    /// This caps the number of assembly records. Going past it only raises a warning; the hard
	    /// stop comes from the compiler error handled below.
	    /// </summary>
	    public const int MaxCompiledAssemblyLimit = 1500;

        /// <summary>
        /// Given a library template key, get the compiled template.
        /// </summary>
        /// <param name="templateKey">The key of the template to find</param>
        /// <returns></returns>
        public static CompiledTemplate GetCompiledTemplate(long templateKey)
        {
            CompiledTemplate template = null;

            if (LoadedTemplates.ContainsKey(templateKey))
            {
                template = LoadedTemplates[templateKey];
            }
            else
            {
                // A cache miss falls back to the database. A null result is not cached, so later
                // calls query again.
                template = SvcExecutionContext.Current.DataProvider.First<CompiledTemplate>("TemplateKey = ?",
                    new object[] { templateKey });
                if (template != null)
                {
                    LoadedTemplates.Add(templateKey, template);
                }
            }

            return template;
        }

	    /// <summary>
	    /// Returns the existing compiled template if there is one, otherwise a new unsaved one; the
	    /// class name passed in is ignored when a record already exists.
	    /// </summary>
	    public static CompiledTemplate CreateCompileTemplate(long templateKey, string @class)
	    {
	        CompiledTemplate result = GetCompiledTemplate(templateKey);
            if (result == null)
            {
                result = new CompiledTemplate {TemplateKey = templateKey, Class = @class};
            }
	        return result;
	    }

        // The following methods are invoked indirectly using messages. FxCop doesn't recognize the indirection used for invocation.

        /// <summary>
        /// Compile the given templates into a .NET assembly.
        /// </summary>
        /// <param name="compiledTemplates">Templates to compile.</param>
        /// <param name="action">Action that triggers this </param>
        [SecurityCritical]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Called by OnTemplateImportFinished")]
        private static void CompileTemplates(IList<CompiledTemplate> compiledTemplates, TemplateAction action)

        {
            // The empty check must come first, because the assembly name below is built from the
            // first template's key.
            if (compiledTemplates.Count == 0)
            {
                // Nothing to compile
                return;
            }

            // For example, a first template with key 42 gives the name built from "T42" followed
            // by ".dll".
            CompiledAssembly compiledAssembly =
                new CompiledAssembly(Helper.CreateGoodClassName("T" + compiledTemplates[0].Key)
                    + ".dll");

            List<string> sourceFilesToCompile = new List<string>();
            foreach (CompiledTemplate compiledTemplate in compiledTemplates)
            {
                // Templates are attached before compiling. If compilation fails with an ordinary
                // error, they are detached again so the import handler can pick them up later.
                compiledAssembly.AddSourceClass(compiledTemplate);
                sourceFilesToCompile.Add(compiledTemplate.SourceCodePath);
            }

            using (CSharpCodeProvider provider = new CSharpCodeProvider())
            {
                System.CodeDom.Compiler.CompilerParameters compilerOptions =
                    new System.CodeDom.Compiler.CompilerParameters();

                string assemblyLocation = AppDomain.CurrentDomain.BaseDirectory;
                compilerOptions.ReferencedAssemblies.Add("System.dll");
                // The solver and the core types it uses are built into this domain assembly.
                compilerOptions.ReferencedAssemblies.Add(typeof(Solver.Template).Assembly.Location);
                // Every earlier assembly that still exists on disk is referenced, so new code can
                // use classes from those assemblies.
                var allAssemblies = SvcExecutionContext.Current.DataProvider.All<CompiledAssembly>();
                foreach (CompiledAssembly temp in
                    allAssemblies.Where(ra => File.Exists(ra.AssemblyPath)))

                {
                    compilerOptions.ReferencedAssemblies.Add(temp.AssemblyPath);
                }

                compilerOptions.GenerateExecutable = false;
                // The output goes to the first template's AssemblyPath, while the name set above
                // is the one persisted.
                compilerOptions.OutputAssembly = compiledTemplates[0].AssemblyPath;
                compilerOptions.GenerateInMemory = false;

                System.CodeDom.Compiler.CompilerResults result =
                    provider.CompileAssemblyFromFile(compilerOptions, sourceFilesToCompile.ToArray());

                if (result.Errors.Count > 0)
                {
                    // Only the first error is checked for this text. The compiler reports it when
                    // the combined references grow too large, so it is turned into the
                    // template-limit exception.
                    if (string.Equals(result.Errors[0].ErrorText, "An expression is too long or complex to compile",
                            StringComparison.OrdinalIgnoreCase))
                    {
                        SvcExecutionContext.Current.ServiceHub.Logger.Log(NLog.LogLevel.Error,
                            string.Format(CultureInfo.InvariantCulture,
                                "Template compilation Failed. First failure message is: \r\n {0}",
                                "The database has reached the maximum number of templates.\nYour changes cannot be saved. Purge the Global Templates Library, restart the system server, and start over.\nIf the problem persists, please contact JaldeMex support."));
                        throw new LimitExceededException("The database has reached the maximum number of templates.\nYour changes cannot be saved. Purge the Global Templates Library, restart the system server, and start over.\nIf the problem persists, please contact JaldeMex support.");
                    }
                    SvcExecutionContext.Current.ServiceHub.Logger.Log(NLog.LogLevel.Error,
                        string.Format(CultureInfo.InvariantCulture,
                            "Template compilation Failed. First failure message is: \r\n {0}",
                            result.Errors[0]));
                    // Any other compile error is logged and the templates are detached again.
                    foreach (CompiledTemplate compiledTemplate in compiledTemplates)
                    {
                        compiledAssembly.RemoveSourceClass(compiledTemplate);
                    }
                    return;
                }
                // Checked only after a successful compile, and against the count loaded before
                // this compile, so the new assembly is not included.
                if(allAssemblies.Count() > MaxCompiledAssemblyLimit)
                {
                    var message = new TemplateCreationNotification
                    {
                        SessionID = SvcExecutionContext.Current.Info.Session.SessionId,
                        Warning = "The database has reached the maximum number of templates.\nYou need to purge the Global Templates Library and restart the system server before creating, modifying, duplicating, importing, or updating any further template.\nOtherwise, you will not be able to save such changes anymore.",
                        Action = action
                    };
                    // The warning goes to the session that caused the compile as well as to the
                    // audit trail.
                    SvcExecutionContext.Current.NotifyClient(message, true);
                    // Send this message to Historian for audit control
                    NotificationHelper.SendNotification("Create", "Global Templates",
                    "The database has reached the maximum number of templates.\nYou need to purge the Global Templates Library and restart the system server before creating, modifying, duplicating, importing, or updating any further template.\nOtherwise, you will not be able to save such changes anymore.", "Template", false);
                }
            }
        }

        /// <summary>
        /// Handles messages indicating that new templates have been created.
        /// Goes through and generates a new template for each one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="templateCreationFinished">Notification</param>
        [Subscribe]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "Standard Domain EventHandler. Some parameter might not get used.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain EventHandler - called by infrustructure")]
        private static void OnTemplateCreationFinished(object sender, TemplateCreatedEvent templateCreationFinished)
        {
            // Creation events do the code generation; whether to compile is decided by the event's
            // Compile flag.
            GenerateCodeForTemplates(templateCreationFinished.Templates, templateCreationFinished.Compile, templateCreationFinished.Action);
        }

        /// <summary>
        /// Handles messages indicating that a template has been deleted. 
        /// Evicts any compiled templates associated with the template, so that the DLL can be cleaned out at a later time.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="templateCreationFinished">Notification</param>
        [Subscribe]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "Standard Domain EventHandler. Some parameter might not get used.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain EventHandler - called by infrustructure")]
        private static void OnTemplateDelete(object sender, TemplateDeletedEvent templateCreationFinished)
        {
            // Deleting only unlinks the template and evicts it. The DLL stays loaded until a
            // restart removes assemblies that are no longer in use.
            foreach (var template in templateCreationFinished.Templates)
            {
                var compiledTemplate =
                    SvcExecutionContext.Current.DataProvider.Where<CompiledTemplate>("TemplateKey = ?", new Object[] { template.Key }).FirstOrDefault();
                if (compiledTemplate != null)
                {
                    //unreference from the assembly
                    if (compiledTemplate.Assembly != null)
                    {
                        compiledTemplate.Assembly.RemoveSourceClass(compiledTemplate);
                    }
                    
                    //Notify the data provider that it should not use the instance in its cache.
                    compiledTemplate.Evict();
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
            Justification = "Domain EventHandler - called by infrustructure")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "Standard Domain EventHandler. Some parameter might not get used.")]
        [Subscribe]
        private static void OnTemplateImportFinished(object sender, CompileTemplateEvent compileTemplateEvent)
        {
            // Takes every compiled template that is not linked to an assembly, whether or not this
            // import created it.
            IList<CompiledTemplate> compiledTemplates = SvcExecutionContext.Current.DataProvider.All<CompiledTemplate>().Where(ct => ct.Assembly == null).ToList();
            // compile templates in an import
            CompileTemplates(compiledTemplates, TemplateAction.Import);
        }

	    [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
	        Justification = "Domain EventHandler - called by infrustructure")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters",
            Justification = "Standard Domain EventHandler. Some parameter might not get used.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "OK here")]
		[Subscribe( Source = typeof( object ), Message = typeof( ServerStatusNotification ) )]
		private static void OnServerStartup( object serviceHub, ServerStatusNotification notification )
		{
			// Runs only on the Started status, once the data provider is available to list
			// assemblies.
			if ( notification.Status == ServerStatus.Started )
			{
				// start warmup of the templates in Global bin directory
				IEnumerable<CompiledAssembly> warmupAssemblies = SvcExecutionContext.Current.DataProvider.All<CompiledAssembly>();

                SvcExecutionContext.Current.ServiceHub.Logger.Log(NLog.LogLevel.Info, "Loading template binaries...");
				foreach (CompiledAssembly assembly in warmupAssemblies)
				{
					try
					{
						// Clears read-only and similar attributes so the delete below cannot fail
						// because of them.
						File.SetAttributes( assembly.AssemblyPath, FileAttributes.Normal );
						if ( assembly.InUse )
						{
							// load in appdomain - every code generated class will be brought into the memory
							Assembly.LoadFrom( assembly.AssemblyPath );
						}
						else
						{
							// leftover assembly in Bin folder - delete and evict
							File.Delete( assembly.AssemblyPath );
							// The record is evicted only after the file is deleted. If the delete
							// throws, the record stays and is tried again at the next start.
							assembly.Evict();
						}
					}
					catch ( Exception e )
					{
						// Each assembly is handled on its own, so one bad DLL does not stop the
						// others from loading.
						SvcExecutionContext.Current.ServiceHub.Logger.TraceException( "Unable to load solver dll", e );
					}
				}
			}
		}

		/// <summary>
		/// Generates and compiles code for the new templates.
		/// </summary>
		/// <param name="templates">Templates to generate and compile code for.</param>
		/// <param name="compile">Indicates whether or not to compile the templates as well as generate</param>
        /// <param name="action">Action that triggers this</param>
		[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode",
			Justification = "Called by OnTemplateCreationFinished")]
		private static void GenerateCodeForTemplates(IList<BaseTemplate> templates, bool compile, TemplateAction action)
        {
            if (templates.Count == 0)
            {
                // Nothing to compile.
                return;
            }

            // Generate code
            List<CompiledTemplate> compiledTemplates = new List<CompiledTemplate>();

            // Counts down so the long-operation mode is turned off while the last template is
            // being processed.
            int modelCount = templates.Count;
            foreach (BaseTemplate libTemp in templates)
            {
                // If this template hasn't been compiled
                if (GetCompiledTemplate(libTemp.Key) == null)
                {
                    Interface libInterface = libTemp as Interface;
                    CodeGeneratorBase generator = null;

                    if (libInterface != null)
                    {
                        generator = new InterfaceCodeGenerator(libInterface);
                    }

                    // If a template matches both types, the template generator replaces the
                    // interface one.
                    Template temp = libTemp as Template;
                    if (temp != null)
                    {
                        generator = new TemplateCodeGenerator( temp );
                    }

                    if (generator != null)
                    {
                        // This handler logs each generated source and sends it to the audit trail.
                        generator.GeneratedSourceCode += delegate(object entity)
                        {
                            BaseTemplate newTemplate = (BaseTemplate)entity;
                            SvcExecutionContext.Current.ServiceHub.Logger.Log(NLog.LogLevel.Info,
                                string.Format(CultureInfo.InvariantCulture, "Compiled: {0} v{1}", newTemplate.Identifier,
                                    newTemplate.Version));
                            // Send this message to Historian for audit control
                            NotificationHelper.SendNotification("Create", "Global Templates",
                                string.Format(CultureInfo.InvariantCulture, "Created template file: {0} v{1}",
                                    newTemplate.Identifier, newTemplate.Version), "Template", false);
                        };

                        generator.Generate();

                        compiledTemplates.AddRange(generator.NewCompiledTemplates);
                    }
                }
                // last template to compile.
                if (modelCount == 1)
                {
                    SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                }
                // This is not the last template to compile
                modelCount--;
            }

            if (compile)
            {
                // Compile all the templates.
                CompileTemplates(compiledTemplates.ToArray(), action);
            }
        }
	}
}
