namespace JaldeMex.ProcessExpert.Topology.Transient
{
   using System;

   using Repository;

   using Data.Externalization;

   /// <summary>
   /// Incremental Deployment Information
   /// </summary>
   public class IncrementalDeploymentInfo : IExternalizable
   {
      /// <summary>
      /// The deployment metadata
      /// </summary>
      private readonly IEngine engine;

      /// <summary>
      /// Gets or sets the executable key based on the referred DB from the source project.
      /// </summary>
      /// <value>
      /// The executable key.
      /// </value>
      public long ExecutableKey { get; set; }

      /// <summary>
      /// Gets or sets the deployment information.
      /// </summary>
      /// <value>
      /// The deployment information.
      /// </value>
      public DeploymentInfo DeploymentInformation { get; set; }

      /// <summary>
      /// Gets or sets the deployed content.
      /// </summary>
      /// <value>
      /// The deployed content.
      /// </value>
      public LocalContent DeployedContent { get; set; }

      /// <summary>
      /// Gets or sets the target signature.
      /// </summary>
      /// <value>
      /// The target signature.
      /// </value>
      public string TargetSignature { get; set; }

      /// <summary>
      /// Gets or sets the hardware identifier.
      /// </summary>
      /// <value>
      /// The hardware identifier.
      /// </value>
      public int HardwareIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the hardware address.
      /// </summary>
      /// <value>
      /// The hardware address.
      /// </value>
      public string HardwareAddress { get; set; }

      /// <summary>
      /// Gets or sets the deployment date time.
      /// </summary>
      /// <value>
      /// The deployment date time.
      /// </value>
      public DateTime DeploymentDateTime { get; set; }

      /// <summary>
      /// Gets or sets the execution date time.
      /// </summary>
      /// <value>
      /// The execution date time.
      /// </value>
      public DateTime ExecutionDateTime { get; set; }

      /// <summary>
      /// Gets or sets the edit online date time.
      /// </summary>
      /// <value>
      /// The edit online date time.
      /// </value>
      public DateTime EditOnlineDateTime { get; set; }

      /// <summary>
      /// Gets or sets the synchronize date time.
      /// </summary>
      /// <value>
      /// The synchronize date time.
      /// </value>
      public DateTime SyncDateTime { get; set; }

      /// <summary>
      /// Gets or sets the engine identifier.
      /// </summary>
      /// <value>
      /// The engine identifier.
      /// </value>
      public string EngineIdentifier { get; set; }

      /// <summary>
      /// Initializes a new instance of the <see cref="IncrementalDeploymentInfo"/> class.
      /// </summary>
      /// <param name="deploymentInformation">The deployment information.</param>
      /// <param name="executableKey">The executable key.</param>
      /// <param name="engine">The engine.</param>
      public IncrementalDeploymentInfo(DeploymentInfo deploymentInformation, long executableKey, IEngine engine)
      {
         this.DeploymentInformation = deploymentInformation;
         this.ExecutableKey = executableKey;
         this.engine = engine;
      }

      /// <summary>
      /// Reads the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      public void Read(IReader reader)
      {
         // Reading fills only the flat properties and leaves DeploymentInformation as it is;
         // CreateDeploymentInfo builds it from these values.
         ExecutableKey = reader.Read<long>("ExecutableKey");
         TargetSignature = reader.Read<string>("TargetSignature");
         HardwareIdentifier = reader.Read<int>("HardwareIdentifier");
         HardwareAddress = reader.Read<string>("HardwareAddress");
         DeploymentDateTime = reader.Read<DateTime>("DeploymentDateTime");
         ExecutionDateTime = reader.Read<DateTime>("ExecutionDateTime");
         EditOnlineDateTime = reader.Read<DateTime>("EditOnlineDateTime");
         SyncDateTime = reader.Read<DateTime>("SyncDateTime");
         EngineIdentifier = reader.Read<string>("EngineIdentifier");
         // The content is opened only when the fragment is present; if not, DeployedContent keeps
         // its value.
         var content = reader.ReadFragment<LocalContent>("DeployedContent");
         if (content != null)
         {
#pragma warning disable 612, 618
            // The stored signature is parsed as a Guid and used to look up the content by its
            // signature.
            DeployedContent = content.Open("Signature = ?", Value.Parse<Guid>(content.Signature));
#pragma warning restore 612, 618
         }
      }

      /// <summary>
      /// Writes the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      public void Write(IWriter writer)
      {
         writer.Write("ExecutableKey", ExecutableKey);
         // With no DeploymentInformation only ExecutableKey is written, and Read then finds the
         // other entries absent.
         if (DeploymentInformation != null)
         {
            writer.Write("TargetSignature", DeploymentInformation.TargetSignature);
            writer.Write("HardwareIdentifier", DeploymentInformation.HardwareIdentifier);
            writer.Write("HardwareAddress", DeploymentInformation.HardwareAddress);
            writer.Write("DeploymentDateTime", DeploymentInformation.DeploymentDateTime);
            writer.Write("ExecutionDateTime", DeploymentInformation.ExecutionDateTime);
            writer.Write("EditOnlineDateTime", DeploymentInformation.EditOnlineDateTime);
            writer.Write("SyncDateTime", DeploymentInformation.SyncDateTime);
            // EngineIdentifier comes from the engine passed to the constructor, so that engine
            // must not be null.
            writer.Write("EngineIdentifier", this.engine.Identifier);
            // DeployedContent must be non-null here, and its signature string becomes the fragment
            // key.
            writer.WriteFragment("DeployedContent", DeploymentInformation.DeployedContent.Signature.ToString(), DeploymentInformation.DeployedContent);
         }
      }

      /// <summary>
      /// Creates the deployment information from the strings.
      /// </summary>
      public void CreateDeploymentInfo()
      {
         // The rebuilt DeploymentInfo gets a fresh DeploymentMetadata and the DeployedContent
         // read earlier, and EngineIdentifier is not
         // copied.
         this.DeploymentInformation = new DeploymentInfo(new DeploymentMetadata())
         {
            TargetSignature = TargetSignature,
            HardwareIdentifier = this.HardwareIdentifier,
            HardwareAddress = this.HardwareAddress,
            DeploymentDateTime = this.DeploymentDateTime,
            ExecutionDateTime = this.ExecutionDateTime,
            EditOnlineDateTime = this.EditOnlineDateTime,
            SyncDateTime = this.SyncDateTime,
            DeployedContent = this.DeployedContent
         };
      }
   }
}
