namespace JaldeMex.ProcessExpert.Dashboard.Commands
{
    using System;
    using System.Net;
    using CredentialManagement;

    /// <summary>
    /// The data store's credentials, kept in the user's credential store.
    /// </summary>
    public static class CredentialsManagement
    {
        private const string Target = "ProcessExpert_DataStore";

        /// <summary>
        /// The stored credentials; secure installations must have them stored, the others may run
        /// without.
        /// </summary>
        public static NetworkCredential LoadCredentials(bool isSecure)
        {
            var credential = new Credential { Target = Target };
            if (!credential.Load() && isSecure)
            {
                throw new InvalidOperationException("No credentials are stored for the data store");
            }

            return new NetworkCredential(credential.Username, credential.Password);
        }
    }
}
