// Texts of the instantiation work area that the other work areas show (browser titles, inner
// content tool tips, the instance inspector); read from InstantiationTextResources.resx.
namespace JaldeMex.ProcessExpert.InstantiationWorkArea.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// Each property looks its key up again on every read, so a change of Culture applies to the
    /// next read.
    /// </summary>
    public class InstantiationTextResources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Only code in this assembly can create an instance; every member is static.
        /// </summary>
        internal InstantiationTextResources()
        {
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                // Built on first use. The base name must match the namespace and file name of the
                // embedded resources, or GetString throws MissingManifestResourceException.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("JaldeMex.ProcessExpert.InstantiationWorkArea.Resources.InstantiationTextResources", typeof(InstantiationTextResources).Assembly);
                }

                return resourceMan;
            }
        }

        /// <summary>
        /// Null, the default, makes the lookups use the current thread's UI culture.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        public static string ApplicationTreeView
        {
            // GetString returns null when the key is found in no culture along the fallback chain.
            get { return ResourceManager.GetString("ApplicationTreeView", Culture); }
        }

        public static string HideInstances
        {
            get { return ResourceManager.GetString("HideInstances", Culture); }
        }

        public static string ShowInstances
        {
            get { return ResourceManager.GetString("ShowInstances", Culture); }
        }

        public static string InstanceInspector
        {
            get { return ResourceManager.GetString("InstanceInspector", Culture); }
        }

        public static string InstanceInspectorLock
        {
            get { return ResourceManager.GetString("InstanceInspectorLock", Culture); }
        }

        public static string InvalidParameterValue
        {
            get { return ResourceManager.GetString("InvalidParameterValue", Culture); }
        }
    }
}
