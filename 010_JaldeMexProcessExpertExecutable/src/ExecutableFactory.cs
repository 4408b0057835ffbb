namespace JaldeMex.ProcessExpert.Executable
{
   #region Using directives

   using System;
   using System.Collections.Generic;
   using System.Linq;
   using JaldeMex.ProcessExpert.FoundationEssentials.Services;

   #endregion

   /// <summary>
   /// The factory class that uses extension models to build the executables.
   /// </summary>
   public class ExecutableFactory
   {
      /// <summary>
      /// The lazy instance of the object.
      /// </summary>
      private static readonly Lazy<ExecutableFactory> LazyInstance = new Lazy<ExecutableFactory>(() => new ExecutableFactory());

      /// <summary>
      /// Gets a value indicating whether this instance is initialized.
      /// </summary>
      /// <remarks> <c>true</c> if this instance is initialized; otherwise, <c>false</c>. </remarks>
      private bool isInitialized;

      /// <summary>
      /// List of extensions that extends this factory.
      /// </summary>
      private List<IExecutableFactoryExtension> extensions = new List<IExecutableFactoryExtension>();

      /// <summary>
      /// Prevents a default instance of the <see cref="ExecutableFactory" /> class from being created.
      /// </summary>
      private ExecutableFactory()
      {
      }

      /// <summary>
      /// Gets the instance of the executable builder.
      /// </summary>
      /// <value>The instance.</value>
      public static ExecutableFactory Instance
      {
         get
         {
            //// To support the serialization of the Executable Factory Extensions.
            ExecutableFactory factory = LazyInstance.Value;
            // Initialize runs on every access but returns early after the first, so extensions are
            // loaded only once.
            factory.Initialize();
            return factory; 
         }
      }

      /// <summary>
      /// Initialize this instance with all extension models.
      /// </summary>
      private void Initialize()
      {
         if (this.isInitialized)
         {
            return;
         }

         // Extensions are kept in the order the extension manager returns them, and the first
         // match wins in CreateExecutable.
         this.extensions.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IExecutableFactoryExtension>(typeof(ExecutableFactory)));

         this.isInitialized = true;
      }

      /// <summary>
      /// Creates the executable.
      /// </summary>
      /// <param name="executableGroup">The executable group.</param>
      /// <returns>The created executable, or null when no extension can create it.</returns>
      public Executable CreateExecutable(ExecutableGroup executableGroup)
      {
         //// Fetch the extension that knows how to create the specified executable.
         IExecutableFactoryExtension extension = this.extensions.FirstOrDefault(e => e.CanCreateExecutable(executableGroup.TargetProject.GetType()));

         //// Create the executable.
         if (extension != null)
         {
            return extension.CreateExecutable(executableGroup);
         }

         return null;
      }
   }
}
