namespace JaldeMex.ProcessExpert.Application.Queries
{
  using System.Runtime.Serialization;

  using FoundationEssentials.DataContracts;
   using FoundationEssentials.Queries;
   using JaldeMex.ProcessExpert.Application.Licensing;
   using Transient;

   /// <summary>
   /// Represents information about the application license
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
   public class GetApplicationSize : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query.  
      /// When overridden by a derived class, returns the query result.      
      /// </summary>
      /// <returns>Result of the query. If no license details are available
      /// it has empty license details as its Result</returns>
      public override Result Execute()
      {
         ApplicationLicenseDetails appLicenseDetails = 
            LicenseDetailsHelper.ApplicationLicenseDetails;

         AppLicenseDetails licenseDetails = new AppLicenseDetails();

         // Without license data the caller still gets success with default, empty details rather
         // than a failure.
         if (appLicenseDetails == null)
         {
            return new ResultObject<AppLicenseDetails>
                      {
                        IsSuccess = true,
                        Result = licenseDetails
                      };
         }

         licenseDetails.CurrentInstanceCount = 
            appLicenseDetails.CurrentInstanceCount;
         licenseDetails.MaximumInstanceCount = 
            appLicenseDetails.MaximumInstanceCount;

         return new ResultObject<AppLicenseDetails>
                   {
                     IsSuccess = true,
                     Result = licenseDetails
                   };
      }
   }
}
