using System;

namespace JaldeMex.ProcessExpert.VmEssentials.Info
{
    /// <summary>
    /// Holds parameters for known and expected properties of a managed Vm.
    /// <para>For more information on static method see: 
    /// http://msdn.microsoft.com/en-us/library/79b3xss3%28v=vs.90%29.aspx </para>
    /// </summary>
    public static class ParametersConstants
    {
        #region General constants

        /// <summary>
        /// Holds an "on" state.
        /// </summary>
        public const String On = "on";

        /// <summary>
        /// Holds an "off" state.
        /// </summary>
        public const String Off = "off";

        /// <summary>
        /// Holds a reference to the cloneable key.
        /// </summary>
        public const String Cloneable = "cloneable";

        /// <summary>
        /// Holds a reference to the user Vm key.
        /// </summary>
        public const String UserVm = "userVm";

        /// <summary>
        /// Holds a reference to the maximum instances key.
        /// </summary>
        public const String MaxInstances = "maxInstances";

        /// <summary>
        /// Holds a reference to the maximum memory limit.
        /// </summary>
        public const String MaxMemoryLimit = "unityMaxConsumeLimit";

        /// <summary>
        /// Holds a reference to the engine key.
        /// </summary>
        public const String Engine = "engine";

        /// <summary>
        /// Holds a reference to the executable name key.
        /// </summary>
        public const String Executable = "executable";

        /// <summary>
        /// Holds a reference to the userExtensions key.
        /// </summary>
        public const String UserExtensions = "userExtensions";

        /// <summary>
        /// Holds a reference to the VM folder key.
        /// </summary>
        public const String VmFolder = "vmFolder";

        /// <summary>
        /// Holds a reference to the reference disk key.
        /// </summary>
        public const String ReferenceDisk = "referenceDisk";

        /// <summary>
        /// Login object disk
        /// </summary>
        public const String LoginDisk = "LoginDisk";

        /// <summary>
        /// Holds the start mode key.
        /// </summary>
        public const String StartMode = "startMode";

        /// <summary>
        /// Holds the resume mode key.
        /// </summary>
        public const String Resume = "resume";

        /// <summary>
        /// Holds the update mode key.
        /// </summary>
        public const String Update = "update";

        /// <summary>
        /// Holds the number of screens key.
        /// </summary>
        public const String NumScreens = "numScreens";

        /// <summary>
        /// Holds the cpu count key.
        /// </summary>
        public const String CpuCount = "cpuCount";

        /// <summary>
        /// Holds the ram size key.
        /// </summary>
        public const String RamSize = "ramSize";

        /// <summary>
        /// Holds the video ram size key.
        /// </summary>
        public const String VideoRamSize = "videoRamSize";

        /// <summary>
        /// Holds the auto start key.
        /// </summary>
        public const String AutoStart = "autoStart";

        /// <summary>
        /// Holds the auto stop key.
        /// </summary>
        public const String AutoStop = "autoStop";

        /// <summary>
        /// Holds the vbox wrap port base key.
        /// </summary>
        public const String WrapPortBase = "wrapPortBase";

        /// <summary>
        /// Holds the guest port base key.
        /// </summary>
        public const String GuestPortBase = "guestPortBase";

        /// <summary>
        /// Holds the NAT network.
        /// </summary>
        public const String NatNetwork = "natNetwork";

        /// <summary>
        /// Holds the operating system type.
        /// </summary>
        public const String OsType = "osType";

        /// <summary>
        /// Holds the tag key (for environment-specific data).
        /// </summary>
        public const String Tag = "tag";

        /// <summary>
        /// Holds the pre parameters.
        /// </summary>
        public const String PreParameters = "preParameters";

        /// <summary>
        /// Holds the post parameters.
        /// </summary>
        public const String PostParameters = "postParameters";

        /// <summary>
        /// Holds the wait time just before resume, to ensure the vm is quiesced.
        /// </summary>
        public const String WaitTimeResume = "waitTimeResume";

        /// <summary>
        /// Holds the 0/1 key value for activating wait time.
        /// </summary>
        public const String WaitActivation = "waitActivation";

        /// <summary>
        /// Holds the allow remote debug key.
        /// </summary>
        public const String AllowRemoteDebug = "allowRemoteDebug";

        /// <summary>
        /// Holds the license server array key.
        /// </summary>
        public const String LicenseServers = "licenseServers";

        /// <summary>
        /// Holds the dongle paths key.
        /// </summary>
        public const String DonglePaths = "donglePaths";

        /// <summary>
        /// Holds the key.
        /// </summary>
        public const String Key = "key";

        /// <summary>
        /// Holds the key-management-service.
        /// </summary>
        public const String Kms = "kms";

        /// <summary>
        /// Holds the domain key.
        /// </summary>
        public const String Domain = "domain";

        /// <summary>
        /// Holds the user key.
        /// </summary>
        public const String User = "user";

        /// <summary>
        /// Holds the secret phrase key.
        /// </summary>
        public const String SecretPhrase = "password";

        /// <summary>
        /// Holds the default resolution key.
        /// </summary>
        public const String DefaultResolution = "defaultResolution";

        /// <summary>
        /// Holds the shared key.
        /// </summary>
        public const String Shared = "shared";

        /// <summary>
        /// Holds the remote usage key.
        /// </summary>
        public const String RemoteUsage = "remoteUsage";
        
        /// <summary>
        /// Holds the use custom configuration key.
        /// </summary>
        public const String UseCustomConfiguration = "customConfiguration";

        /// <summary>
        /// Holds the keyboard layout key.
        /// </summary>
        public const String KeyboardLayout = "keyboardLayout";

        /// <summary>
        /// Holds the system locale key.
        /// </summary>
        public const String SystemLocale = "systemLocale";

        /// <summary>
        /// Holds the tcp ports to be monitored.
        /// </summary>
        public const String TcpMonitoredPorts = "tcpMonitoredPorts";

        /// <summary>
        /// Holds whether the experssion needs to be elevated.
        /// </summary>
        public const String NeedElevate = "needElevate";

        /// <summary>
        /// Default keyboard layout.
        /// </summary>
        public const String DefaultKeyboardLayout = "0409:00000409";

        /// <summary>
        /// Default system local.
        /// </summary>
        public const String DefaultSystemLocale = "en-US";

        /// <summary>
        /// Holds the internal key.
        /// </summary>
        public const String InternalKey = "internalKey";

        /// <summary>
        /// Holds the timeout ratio.
        /// </summary>
        public const String TimeoutRatio = "timeoutRatio";

        /// <summary>
        /// Holds the vm host address.
        /// </summary>
        public const string HostAddress = "hostAddress";

        /// <summary>
        /// Holds flag to force local generation,
        /// </summary>
        public const string ForceLocalGeneration = "forceLocalGeneration";

        /// <summary>
        /// Maximum restart key.
        /// </summary>
        public const string MaxRestart = "maxRestart";

        /// <summary>
        /// Time to wait until VBox is ready
        /// </summary>
        public const string VBoxReadyTimeout = "vboxReadyTimeout";

        #endregion
    }
}
