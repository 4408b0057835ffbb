using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Systems.Commands;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// Singleton class to call into extensions to add/modify/remove password for the Control files on disk for UnityRepository
    /// </summary>
    public class ControlPasswordSetterBroker
    {
        /// <summary>
        /// Lazy Instance Initialization
        /// </summary>
        private static Lazy<ControlPasswordSetterBroker> lazyInstance = new Lazy<ControlPasswordSetterBroker>(() => new ControlPasswordSetterBroker());
        /// <summary>
        /// Every access runs Initialize, so callers always get a broker whose extension lists have
        /// been filled once.
        /// </summary>
        public static ControlPasswordSetterBroker Instance
        {
            get
            {
                // Lazy construction is thread-safe by default, but the Initialize call that
                // follows is not guarded by SyncRoot.
                var controlPasswordSetter = lazyInstance.Value;
                controlPasswordSetter.Initialize();
                return controlPasswordSetter;
            }
        }

        /// <summary>
        /// Single object for locking. This is a better way based on FxCop recommendation.
        /// </summary>
        private static readonly object SyncRoot = new Object();

        /// <summary>
        /// List of Extensions
        /// </summary>
        private List<IControlPasswordSetterExtension> ControlPasswordSetterExtensions = new List<IControlPasswordSetterExtension>();

        /// <summary>
        /// Extensions that report which content keys are taken out of the deploy scope before a
        /// password is set.
        /// </summary>
        private List<IFilterContentScopeForControlPassword> FilterDeployContentExtension = new List<IFilterContentScopeForControlPassword>();

        /// <summary>
        /// Extensions that apply offline protection to controllers that have no control file to
        /// carry it.
        /// </summary>
        private List<IEnforceOfflineSecurityExtension> EnforceOfflineSecurityExtension = new List<IEnforceOfflineSecurityExtension>();

        /// <summary>
        /// Flag to remember we've already been through initialization
        /// </summary>
        private bool isInitialized = false;

        /// <summary>
        /// Private constructor
        /// </summary>
        private ControlPasswordSetterBroker()
        {

        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void Initialize()
        {
            // Repeat calls return here so the extension lists are not appended to a second time,
            // which would duplicate entries.
            if (this.isInitialized)
            {
                return;
            }
            // Extensions are looked up through the current service context, so the first access
            // must happen while a context is active.
            ControlPasswordSetterExtensions.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IControlPasswordSetterExtension>(typeof(ControlPasswordSetterBroker)));

            FilterDeployContentExtension.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IFilterContentScopeForControlPassword>(typeof(ControlPasswordSetterBroker)));

            EnforceOfflineSecurityExtension.AddRange(SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<IEnforceOfflineSecurityExtension>(typeof(ControlPasswordSetterBroker)));

            // The flag is set only after all three lookups finish; if one throws, the next access
            // repeats the earlier lookups and adds their results again.
            this.isInitialized = true;
        }

        /// <summary>
        /// Only the first extension that supports "UnityRepository" is used; with none, the call
        /// does nothing and result is left untouched.
        /// </summary>
        public void ForgotSystemOfflineSecurityPassword(PeSystem system, ResultObject<string> result)
        {
            var supportedExtensionForPasswordSetter = ControlPasswordSetterExtensions.FirstOrDefault(i => i.isSupported("UnityRepository"));

            if (supportedExtensionForPasswordSetter != null)
                supportedExtensionForPasswordSetter.ForgotSystemOfflineSecurityPassword(system, result);
        }

        /// <summary>
        /// Uses the same single "UnityRepository" extension as the system variant; with none,
        /// result is left unchanged.
        /// </summary>
        public void ForgotTemplateOfflineSecurityPassword(ResultObject<string> result)
        {
            var supportedExtensionForPasswordSetter = ControlPasswordSetterExtensions.FirstOrDefault(i => i.isSupported("UnityRepository"));

            if (supportedExtensionForPasswordSetter != null)
                supportedExtensionForPasswordSetter.ForgotTemplateOfflineSecurityPassword(result);
        }

        /// <summary>
        /// Returns false when no password extension is found or when it reports failure; the
        /// content filter may still have added keys to result.
        /// </summary>
        public bool SetOrClearPasswordOnControlFiles(PeSystem system, ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "")
        {
            bool passwordConfigurationSucceeded = false;
            
            //Filter out the content from deploy scope
            var supportedExtensionForContentFilter = FilterDeployContentExtension.FirstOrDefault(i => i.IsSupported("Topology"));
            // Filtering runs before the password is set, so the extension can read the filtered
            // keys from result.
            if (supportedExtensionForContentFilter != null)
            {
                var filteredContentKeys = supportedExtensionForContentFilter.FilteredContentList(system);
                // An empty filter list adds nothing, so result.FilterContentKeys keeps whatever it
                // already held.
                if (filteredContentKeys.Any())
                {
                    result.FilterContentKeys.AddRange(filteredContentKeys);
                }
            }

            var supportedExtensionForPasswordSetter = ControlPasswordSetterExtensions.FirstOrDefault(i => i.isSupported("UnityRepository"));

            if (supportedExtensionForPasswordSetter != null)
            {
                // The assignment inside the condition records the extension's outcome; the
                // follow-up steps run only when it succeeded.
                if (passwordConfigurationSucceeded = supportedExtensionForPasswordSetter.SetOrClearPasswordOnControlFiles(system, result, newPassword, oldPassword))
                {
                    // The result flags set by the extension choose between enforcing and removing
                    // protection; if none is set, no enforcement runs.
                    if (result.IsNewPassword || result.IsModifyPassword)
                    {
                        //Enforce the offline security password on Stations node Instances for Controller 
                        //Because the control files will be imported only & Opc Server Will be configured with connection Point but not Enforced offline password
                        //so we need to Enforce password manually on the non exist control files stations
                        EnforceOfflineSecurityForEntitiesWithoutStu(system, true);
                    }
                    else if (result.IsClearPassword)
                        EnforceOfflineSecurityForEntitiesWithoutStu(system, false);

                    // The station node service is updated only after a successful change and only
                    // when a "Topology" filter extension exists.
                    if (supportedExtensionForContentFilter != null)
                        supportedExtensionForContentFilter.UpdateStationNodeService(system, newPassword, oldPassword);
                }
            }            
            return passwordConfigurationSucceeded;
        }
        
        //Enforces the offline security password on Controller-Stations node instances explicitly, because we don't have an STU to do this
        /// <summary>
        /// EnforceOfflineSecurityForEntitiesWithoutStu
        /// </summary>
        /// <param name="system"></param>
        /// <param name="isPasswordSet"></param>
        private void EnforceOfflineSecurityForEntitiesWithoutStu(PeSystem system, bool isPasswordSet)
        {
            // Every extension supporting "ControlProtection" is called, not only the first, and
            // each gets the system namespace.
            foreach (var extension in EnforceOfflineSecurityExtension.Where(i => i.IsSupported("ControlProtection")))
            {
                extension.EnforceProtectionForControllersWithoutStu(system.Namespace, isPasswordSet);
            }
        }

        /// <summary>
        /// Template passwords go through the same single "UnityRepository" extension and skip
        /// filtering and enforcement.
        /// </summary>
        public bool SetOrClearPasswordOnTemplates(ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "")
        {
            bool passwordConfigurationSucceeded = false;
            var supportedExtensionForPasswordSetter = ControlPasswordSetterExtensions.FirstOrDefault(i => i.isSupported("UnityRepository"));

            if (supportedExtensionForPasswordSetter != null)
                passwordConfigurationSucceeded = supportedExtensionForPasswordSetter.SetOrClearPasswordOnTemplates(result, newPassword, oldPassword);

            return passwordConfigurationSucceeded;
        }

        /// <summary>
        /// Returns false when no supporting extension exists, so that case looks the same as a
        /// failed update.
        /// </summary>
        public bool UpdateTemplateContent(IList<long> keys)
        {
            bool successful = false;
            var supportedExtensionForPasswordSetter = ControlPasswordSetterExtensions.FirstOrDefault(i => i.isSupported("UnityRepository"));

            if (supportedExtensionForPasswordSetter != null)
                successful = supportedExtensionForPasswordSetter.UpdateTemplateContnets(keys);

            return successful;
        }
    }
}
