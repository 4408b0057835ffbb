/*
 * Holds the shared string and number constants for the VM, host agent, guest agent and hosting
 * service parts, plus a few helpers that build or take apart identity strings and server
 * addresses. The identity builders and parsers must agree on one layout: the machine name follows
 * " on " and comes before " session ". All formatting uses the invariant culture, so identities
 * read the same whatever the machine's locale.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace JaldeMex.ProcessExpert.VmEssentials
{
    /// <summary>
    /// Well known constant values required by this assembly
    /// </summary>
    public static class Constants
    {
        //Constants related to folder
        public const string VmSourceKnownFolder = "$VmSource";
        public const string Ready = "GuestAgentReady";
        
        public const string CompanyName = "JaldeMex";

        public const string Disconnect = "disconnect";
        public const string DisplayUnclosable = "unclosable";

        //VM related constants
        public const string ResourcesUser = "ResourcesUser";
        public const string ResourcesSecretPhrase = "ResourcesPwd";

        //Host Agent macros
        public const string LocalhostAgent = "localhost";

        public const int VmStopMaxWaitTime = 180000;
        public const string BatchShutdown = "Shutdown.bat";
        public const string ShutdownResult = "ShutdownResult.txt";
        public const int BatchTimeout = 180000;

        public const string Batch = "Batch.bat";
        public const string MetadataLog = "Log";

        public const string NewPostfix = "New";

        //Identity Strings
        public const string VmIdentityFormat = "{0} session {1}";
        /// <summary>
        /// The placeholders are filled as creator-toolId#index on machine session sessionId, so
        /// ("A", "PC1", "T1", 3, 2) gives "A-T1#3 on PC1 session 2".
        /// </summary>
        public const string ToolIdentityFormatEPEASP = "{0}-{1}#{2} on {3} session {4}";

        //GuestAgent constants
        public const string GuestAgent = "GuestAgent";
        public const string GuestAgentExeName = "GuestAgent.exe";
        public const string GuestAgentExeConfig = "GuestAgent.exe.config";
        public const string GuestAgentStop = "Stop";

        /// <summary>
        /// Fills UserExtensionsFormat with the VM name, so "VM1" gives "VM1.UserExtensions".
        /// </summary>
        public static string VmUserExtensions(string vmName)
        {
            return String.Format(CultureInfo.InvariantCulture, UserExtensionsFormat, vmName);
        }

        //HostAgent constants
        public const string HostAgent = "HostAgent";
        public const string HostAgentShutdownCommand = "shutdown";
        public const string HostAgentMutex = "HostAgentMutex";
        public const string HostAgentConfigureCommand = "configure";
        public const string HostAgentPipeName = "HostAgentPipeCommand";

        public const string HostAgentJobName = "HostAgentJobName";
        public const string SupervisorJob = "SupervisorJob";
        /// <summary>
        /// A fixed GUID text used as a name, so every process that reads it gets the same value.
        /// </summary>
        public const string HostAgentSingleInstance = "CED98D62-DDBB-423D-B409-ABC48F4165FC";

        //VBox constants
        public const string VBoxDisplayPath = @"..\VBoxWrap\VBoxWrap.Display.exe";
        public const string Signaled = "to be signaled";
        public const string Initialized = "to boot";
        public const string Login = "to login";
        public const string LogOff = "to logoff";
        public const string Disconnected = "to disconnect";
        public const string AppCompatibilityRegistry = @"Software\Microsoft\Windows NT\CurrentVersion\AppCompatFlags\Layers";
        public const string Server = "server";
        public const string Encrypt = "encrypt";
        public const string Decrypt = "decrypt";
        public const string TimeoutRatio = "TimeoutRatio";

        //HostingService constants
        public const string HostingService = "HostingService";
        public const string ServerUserVmPath = "$ServerUserVm";
        public const string ServerLoginVmPath = "$ServerLoginVm";

        public const string ServerUserExtensionsPath = "$ServerUserExtensions";

        public const string HostAgentConfPath = "toolAgent/hostAgent";
        public const string SecurityConfPath = "toolAgent/security";
        public const string HostAgentServerUri = "serverUri";
        public const string WaitPeriodForHostAgentService = "waitPeriod";
        public const string HostAgentUserVm = "userVm";
        public const string CertificateSubjectName = "certificateSubjectName";

        /// <summary>
        /// Read by VmUserExtensions, so changing it changes every user extensions name built from a
        /// VM name.
        /// </summary>
        public const string UserExtensionsFormat = "{0}.UserExtensions";
        public const string HostAgentVdi = "vdi";

        public const string Heartbeat = "heartbeat";

        public const char ResolutionSeparator = 'x';

        public const int DefaultTimeout = 1000;
        public const int DefaultTimeoutRatio = 10;

        public const int MinWidth = 640;
        public const int MinHeight = 480;

        public const string MenuChar = "&";

        public const char PathResolverSplitter = '|';

        public const string EntityCertificateNotFound = "entity certificate not found";

        public const string Security = "security";

        public const string DisplayTitle = "title";
        public const string VmWindowTitle = "EcoStruxure Process Expert – VM Operating System Activation";

        public const string SupportedParticipantVersionNotFound = "Required participant version '{0}' not found. Cannot perform participant-related actions on the local machine. Refer to the help for details.";
        public const string ActionFailedInParticipant = "Unable to perform the action in the Participant. Please contact JaldeMex support.";

        public const string UnknownReason = "Unknown reason";
        public const string RequestFromOC = "RequestFromOC";
        public const string IsRemoteClient = "IsRemoteClient";

        /// <summary>
        /// Gives "PC1 session 2" for ("PC1", 2); MachineFromVmIdentity reads the machine name back
        /// out of this form.
        /// </summary>
        public static string VmIdentity(string machineName, int terminalSessionId)
        {
            return string.Format(CultureInfo.InvariantCulture, VmIdentityFormat, machineName, terminalSessionId);
        }

        /// <summary>
        /// Uses the same format as ToolIdentityEPEASP, so both methods return the same string for
        /// the same arguments. The arguments are taken in a different order from the placeholders:
        /// toolId and toolIndex come before machineName.
        /// </summary>
        public static string ToolIdentity(string toolCreator, string machineName, string toolId, int toolIndex, int terminalSessionId)
        {
            return string.Format(CultureInfo.InvariantCulture, ToolIdentityFormatEPEASP, toolCreator, toolId, toolIndex, machineName, terminalSessionId);
        }

        public static string ToolIdentityEPEASP(string toolCreator, string machineName, string toolId, int toolIndex, int terminalSessionId)
        {
            return string.Format(CultureInfo.InvariantCulture, ToolIdentityFormatEPEASP, toolCreator, toolId, toolIndex, machineName, terminalSessionId);
        }

        /// <summary>
        /// Swaps only the first '.' for a space, so "Ctrl.Expert.v2" becomes "Ctrl Expert.v2". The
        /// dot is escaped because a bare '.' in a pattern matches any character.
        /// </summary>
        public static string ToolNameFromToolId(string toolId)
        {
            return new Regex(Regex.Escape(".")).Replace(toolId, " ", 1);
        }

        /// <summary>
        /// Traced for "A-T1#3 on PC1 session 2": splitting on " on" gives "A-T1#3" and " PC1
        /// session 2", and the second piece is trimmed to "PC1 session 2". Splitting that on "
        /// session" and trimming the first piece gives "PC1". With no " on" in the text, taking
        /// index 1 throws IndexOutOfRangeException.
        /// </summary>
        public static string MachineFromToolIdentity(string toolIdentity)
        {
            // extract machine name from the end of toolIdentity (of the form " .. on <Machine> session <terminalSessionId>")
            return toolIdentity.Split(new[] { " on" }, StringSplitOptions.RemoveEmptyEntries)[1].Trim().Split(new[] { " session" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
        }

        public static string MachineFromVmIdentity(string vmIdentity)
        {
            // Takes the text before any " on", then drops the " session" part, as in "PC1 session 2".
            return vmIdentity.Split(new[] { " on" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim().Split(new[] { " session" }, StringSplitOptions.RemoveEmptyEntries)[0].Trim();
        }

        public static string ServerAddress(string address)
        {
            return address.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[1];
        }

        public static int ServerPort(string address)
        {
            return int.Parse(address.Split(new[] { '/', ':' }, StringSplitOptions.RemoveEmptyEntries)[2], CultureInfo.InvariantCulture);
        }


    }
}
