/*
 * Gives icon keys named constants, with no logic. Since they are const, each key is compiled into
 * every assembly that uses it, so a changed key takes effect only after those assemblies are
 * rebuilt.
 */
namespace JaldeMex.ProcessExpert.CommonResources
{
    /// <summary>
    /// Defines the icon constants
    /// </summary>
    public static class IconConstants
    {
        public const string Save = @"IxSave";
        /// <summary>
        /// SaveAll holds "IxSaveAs", so the key and the constant name differ; code receives only
        /// the key.
        /// </summary>
        public const string SaveAll = @"IxSaveAs";
        public const string Copy = @"IxCopy";
        public const string Paste = @"IxPaste";
        public const string Extract = @"IxExtract";
        public const string RestoreExtractedWindow = @"IxRestoreExtractedWindow";
        public const string Import = @"IxImport";
        public const string ImportSectionsFromLogicalProject = @"IxImportSections";
        public const string Export = @"IxExport";
        public const string Tool = @"IxTool";
        public const string StruxureWareLogo16 = @"StruxureWareLogo16";
        public const string StruxureWareGreenLogo16 = @"StruxureWareGreenLogo16";
        public const string LockIcon = @"GxAppxLock";
        /// <summary>
        /// These two values lack the @ used elsewhere. None of these strings has a backslash, so
        /// the verbatim form gives the same value.
        /// </summary>
        public const string UnlockSafetyIcon = "IxLockOffIcon";

        public const string LockSafetyIcon = "IxLockOnIcon";
        public const string GoToSource = @"IxGoToSource";
        public const string GoToDestination = @"IxGoToDestination";
        public const string ManageDeviceDddtIcon = @"IxManageDddt";
        public const string Close = @"GxAppClose";
        public const string Maintenance = @"IxMaintenanceMode";
        public const string SafetyMode = @"IxSafetyMode";
    }
}
