/*
 * Holds the shared text the dashboard uses: status messages, log and config folder names, file
 * names and help-file locations. It also holds a registry key read from the CommonResources
 * constants when the class is first initialized. Some entries are format strings whose
 * placeholders callers fill.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
   /// <summary>
   /// This class contains all constants used throughout the System Server
   /// </summary>
   public static class Constants
   {
      public const string NotInstalled = "Not installed";
      public const string DatabaseNotAvailable = "ECOSTRUXURE HybridDCS database not available";
      public const string MachineTypeServer = "EPE Server";
      public const string EpeLogsPath = "EPE Logs";
      public const string EpeOverrideConfigFiles = "EPE Override Config Files";
      /// <summary>
      /// Callers must supply two format arguments, which fill {0} and {1} on either side of the #
      /// separator.
      /// </summary>
      public const string EPEGeneratedVMLogPath = "EPE Generated VM Logs\\\\ {0}#{1}";
      public const string VmExtensionResultsFileName = "VMExtensionsResult.txt";
      public const string ExtensionDetails = "Extension Details";
      public const string InsideVmLogs = "InsideVMLogs";
      public const string FailedToDownload = "Failed to download technical info logs";
      public const string TechnicalInfo = "Technical info";
      public const string TechnicalInfoDownloadedAt = "Technical Info downloaded at:";
      public const string ServerManagerService = "SE-ServerManager-EcoStruxureProcessExpert";
      /// <summary>
      /// Needs one format argument for {0}, which is placed after the fixed tooltip text.
      /// </summary>
      public const string SystemServerToolTip = "EcoStruxure Process Expert - System Server {0}";

      // Help file section
      public const string HelpFile = @"..\User Guides\";
      public const string ChmFileNamePE = "PEGspg.chm";
      public const string ChmFileNameLT = "LTpsg.chm";
      public const string SchedulingSystemBackups = "PEGspg_SchedulingSystemBackups-2A06313F.htm";
      public const string SchedulingSystemBackupsASP = @"SchedulingSystemBackups-2FBF614A In LTGspg.chm";
      public const string HelpFileNotFound = "Help File Not Found";

      /// <summary>
      /// The product's registry key (the console's code finds it here rather than in CommonResources).
      /// </summary>
      public static readonly string RegistryKey = CommonResources.Constants.RegistryKey;
   }
}
