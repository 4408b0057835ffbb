namespace JaldeMex.ProcessExpert.Application.Licensing
{
   using FoundationEssentials.Licensing;

   /// <summary>
   /// License Manager Extension for the application trial size
   /// </summary>
   public class LicenseManagerApplicationTrialExtension : LicenseManagerBaseApplicationExtension
   {
      /// <summary>
      /// Initializes the application trial License manager extension
      /// </summary>
      /// <param name="internalLicenseManager">The internal license manager.</param>
      public override void Initialize(IInternalLicenseManager internalLicenseManager)
      {
         // The feature name becomes the dictionary key below; Add throws if it is already mapped,
         // so Initialize must run only once per manager.
         FeatureName = "EUS_APP_TRIAL_Size";
         FeatureVersion = "04.70";
         internalLicenseManager.LicenseFeatureToNameMapping.Add(FeatureName, "Application Size");
         internalLicenseManager.LicenseFeatureToShutdownComponentNameMapping.Add(FeatureName, "System Server");

         // Base initialization at the end after component specific licesnse names was added.
         base.Initialize(internalLicenseManager);
      }
   }
}
