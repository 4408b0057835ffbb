using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Provides class for OFS service.
    /// </summary>
    [Persistible]
    [DataContract(Namespace = @"JaldeMex.ProcessExpert.Topology")]
    public class OfsService : ServiceHandler
    {
        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public override string EntityType
        {
            get
            {
                return "OFS Service";
            }
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OfsService"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="identifier">The identifier.</param>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        private OfsService(Equipment parent, string identifier, string templateIdentifier, string templateVersion)
            : base(parent)
        {
            Identifier = identifier;
            ReferenceInstance = TopologyInstance.Create(identifier, templateIdentifier, templateVersion);
        }

        #endregion

        #region static methods

        /// <summary>
        /// Creates the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <returns></returns>
        public static ServiceHandler Create(Equipment parent)
        {
            string innerReason;
            
            // Creation is allowed only when the parent equipment holds no OFS service yet.
            if (CanCreate(parent, out innerReason))
            {
                // Without a template argument, the latest "$OFS" template is used, and its
                // identifier and formatted version are stored on the new instance.
                var template = Templatization.Domain.GetLatestTemplate("$OFS");
                var prefix = GetOfsServiceIdentifier(template.Identifier);
                // The prefix is made unique among the OFS services already under the same parent.
                var identifier = parent.PhysicalResources.OfType<OfsService>().UniqueString(prefix, ofs => ofs.Identifier);
                return new OfsService(parent, identifier, template.Identifier, template.Version.Format());
            }
            else
            {
                // This overload throws the fixed message directly and does not use the reason
                // returned by CanCreate.
                throw new DataValidationException("Unable to create OFS because only 1 instance per station node is allowed.");
            }
        }

        /// <summary>
        /// Creates the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="templateIdentifier">The template Identifier.</param>
        /// <param name="templateVersion">The template Version.</param>
        /// <returns></returns>
        /// <exception cref="JaldeMex.ProcessExpert.FoundationEssentials.Exceptions.DataValidationException">Unable to create OFS because only 1 instance per station node is allowed.</exception>
        public static ServiceHandler Create(Equipment parent, string templateIdentifier, string templateVersion)
        {
            string cannotReason;
            if (CanCreate(parent, out cannotReason))
            {
                // Creation and its notification are grouped in one transaction record logged
                // against the root entity path.
                using (var record = new TransactionRecord("Create", parent.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, @"{0} {1}", "Create", "Service Handler"),
                    "Station Node", false))
                {
                    var prefix = GetOfsServiceIdentifier(templateIdentifier);
                    var identifier = parent.PhysicalResources.OfType<OfsService>().UniqueString(prefix, ofs => ofs.Identifier);

                    var ofsService = new OfsService(parent, identifier, templateIdentifier, templateVersion);
                    // The notification is sent only after construction succeeds, so a failed
                    // constructor produces no "is created" message.
                    NotificationHelper.SendNotification("Create", parent.RootEntity.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is created", identifier, templateIdentifier, templateVersion), ofsService.EntityType, false);

                    // The record is marked complete only on this success path; an exception before
                    // this line leaves it incomplete when it is disposed.
                    record.Complete = true;
                    return ofsService;
                }
            }
            else
            {
                throw new DataValidationException(string.Format(CultureInfo.InvariantCulture, "Unable to create OFS because only 1 instance per station node is allowed."));
            }
        }

        /// <summary>
        /// Determines whether this instance can create the specified parent.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="cannotReason">The cannot reason.</param>
        /// <returns><c>true</c> if this instance can create the specified parent; otherwise, <c>false</c>.</returns>
        public static bool CanCreate(Equipment parent, out string cannotReason)
        {
            // On success the reason is an empty string, never null.
            cannotReason = string.Empty;

            // Any existing OFS service under the parent blocks creation, which limits each parent
            // to one instance.
            bool isValid = !parent.PhysicalResources.OfType<OfsService>().Any();

            if (!isValid)
            {
                cannotReason = "Unable to create OFS because only 1 instance per station node is allowed.";
            }

            return isValid;
        }

        #endregion

        #region Entity Overrides

        /// <summary>
        /// Called when [identifier changing].
        /// </summary>
        /// <param name="propName">Name of the prop.</param>
        /// <param name="value">The value.</param>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Validation is skipped while the current identifier is empty, so the first assignment
            // during construction is not checked against siblings.
            if (!string.IsNullOrEmpty(Identifier))
            {
                ValidateIdentifier(this, value);
            }

            base.OnIdentifierChanging(propName, value);
        }

        #endregion

        #region Private and Internal Methods

        /// <summary>
        /// Validates the identifier.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <param name="newIdentifier">The new identifier.</param>
        /// <exception cref="IdentifierNotValidException">
        /// </exception>
        private static void ValidateIdentifier(ServiceHandler device, string newIdentifier)
        {
            string cannotReason;
            var ofsServices = device.Parent.PhysicalResources.OfType<OfsService>();

            // Identifiers are limited to 32 characters, and the validator's own reason is replaced
            // by a fixed explanation of the rules.
            if (!newIdentifier.IsValid(true, Constants.IdentifierAllowedLength, out cannotReason))
            {
                cannotReason = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                // A failure notification is sent before the throw, so the rejection is reported
                // even if the caller handles the exception.
                NotificationHelper.SendNotification("Update", device.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier,
                        "Identifier is not valid."), "OFS Service", false);
                throw new IdentifierNotValidException(device, cannotReason);
            }

            // Uniqueness is checked only against OFS services under the same parent, not against
            // other resource types.
            if (!newIdentifier.IsUnique(device, ofsServices, out cannotReason))
            {
                NotificationHelper.SendNotification("Update", device.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier,
                        "Identifier is not unique."), "OFS Service", false);
                throw new IdentifierNotValidException(device, cannotReason);
            }
        }

        /// <summary>
        /// Gets the ofs service identifier.
        /// </summary>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <returns></returns>
        private static string GetOfsServiceIdentifier(string templateIdentifier)
        {
            // Every "$" is removed and an underscore is appended, for example "$OFS" becomes
            // "OFS_", which then serves as the prefix for unique names.
            return templateIdentifier.Replace("$",string.Empty) + "_";
        }

        #endregion
    }
}
