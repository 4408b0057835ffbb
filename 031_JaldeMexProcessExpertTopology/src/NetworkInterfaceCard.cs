#define CODE_ANALYSIS

using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using TemplatizationTemplate = JaldeMex.ProcessExpert.Templatization.Template;
using JaldeMex.ProcessExpert.Templatization;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Globalization;
using JaldeMex.ProcessExpert.Core.Exceptions;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class NetworkInterfaceCard : Device, IDeletable<NetworkInterfaceCard>
    {
        /// <summary>
        /// Gets the type of the entity.
        /// </summary>
        /// <value>
        /// The type of the entity.
        /// </value>
        public override string EntityType
        {
            get { return "Network interface card"; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInterfaceCard" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Scope = "member", Justification = "OK to suppress can't  remove the noncallable code")]
        private NetworkInterfaceCard(string identifier)
            : base(identifier)
        {
            Identifier = identifier;
            // This constructor always binds to the latest "$NIC" template, unlike the public
            // Create path, which takes an explicit template identifier and version.
            TemplatizationTemplate importedTemplate = Domain.GetLatestTemplate("$NIC");
            ReferenceInstance = TopologyInstance.Create(identifier, importedTemplate.Identifier, Value.Format(importedTemplate.Version));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkInterfaceCard"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        private NetworkInterfaceCard(string identifier, string templateIdentifier, string templateVersion)
            : base(identifier, templateIdentifier, templateVersion)
        {
        }

        /// <summary>
        /// Creates the Network interface card with the specified template reference and parameters.
        /// </summary>
        /// <param name="parent">The parent of the network interface.</param>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <param name="templateVersion">The template version.</param>
        /// <returns>An instance of <see cref="NetworkInterfaceCard" /> with the specified Template and Parameters.</returns>
        public static NetworkInterfaceCard Create(TopologyRootEntity parent, string templateIdentifier, string templateVersion)
        {
            // The "$" is stripped and "_" appended, so a template "$NIC" yields the base "NIC_"
            // that UniqueString then makes distinct among the parent's cards.
            string nicIdentifer = GetNicIdentifier(templateIdentifier);
            // Uniqueness is checked only against cards among the parent's equipments, not against
            // other device kinds.
            string identifier = parent.Equipments.OfType<Topology.NetworkInterfaceCard>().UniqueString(nicIdentifer, t => t.Identifier);


            var nic = new NetworkInterfaceCard(identifier, templateIdentifier, templateVersion);

            // The notification is sent before the card is added anywhere; the caller still has to
            // attach the returned card to the parent.
            NotificationHelper.SendNotification("Create", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1} [{2}]) is created", identifier, templateIdentifier, templateVersion), nic.EntityType, false);

            return nic;
        }

        /// <summary>
        /// Called when [identifier changing].
        /// </summary>
        /// <param name="propName">Name of the property.</param>
        /// <param name="value">The value.</param>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // When no identifier is set yet, validation is skipped so the first assignment during
            // construction or loading does not run against a root entity that may not exist.
            if (!string.IsNullOrEmpty(Identifier))
            {
                // Validation throws on failure, so the base change below never runs with an
                // invalid or duplicate name.
                ValidateIdentifier(RootEntity, this, value);
            }

            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        ///     Validate identifier
        ///     and notifies if not valid
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="networkInterface"></param>
        /// <param name="newIdentifier"></param>
        private static void ValidateIdentifier(TopologyRootEntity parent, NetworkInterfaceCard networkInterface, string newIdentifier)
        {
            string reasonNotValid;
            IEnumerable<NetworkInterfaceCard> equipments = parent.Equipments.OfType<NetworkInterfaceCard>();
            // The identifier is checked with a length limit of 32; the reason returned here is
            // replaced by the fixed text below so the user always sees the full rule set.
            if (!newIdentifier.IsValid(true, Constants.IdentifierAllowedLength, out reasonNotValid))
            {
                reasonNotValid = "The identifier" +
                         "\n" + "- Must start with a letter." +
                         "\n" + "- Cannot contain any special character other than underscore ( _ )." +
                         "\n" + "- Length cannot exceed 32 characters.";
                // The user is notified before the exception is thrown, so the rejection is
                // reported even if the caller swallows the exception.
                NotificationHelper.SendNotification("Update", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not valid."), networkInterface.EntityType, false);
                throw new IdentifierNotValidException(networkInterface, reasonNotValid);
            }
            // The card itself is passed so it is not counted as its own duplicate when the name is
            // unchanged.
            if (!IdentifierValidator.IsUnique(newIdentifier, networkInterface, equipments, out reasonNotValid))
            {
                NotificationHelper.SendNotification("Update", parent.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not unique."), networkInterface.EntityType, false);
                throw new IdentifierNotValidException(networkInterface, reasonNotValid);
            }
        }

        /// <summary>
        /// identifiers the with prefix.
        /// </summary>
        /// <param name="templateIdentifier">The template identifier.</param>
        /// <returns></returns>
        private static string GetNicIdentifier(string templateIdentifier)
        {
            return templateIdentifier.Replace("$", string.Empty) + "_";
        }

        /// <summary>
        /// Called when [instance parameter updated].
        /// </summary>
        /// <param name="parameterFullPath">The parameter full path.</param>
        /// <param name="value">The value.</param>
        protected override void OnInstanceParameterUpdated(string parameterFullPath, string value)
        {
            // "$Name" is routed to the implicit parameter handler instead of the base handling;
            // every other parameter takes the base path.
            if (parameterFullPath == "$Name")
            {
                EntityUpdateHelper.OnImplicitParameterUpdated(this, parameterFullPath, value);
            }
            else
            {
                base.OnInstanceParameterUpdated(parameterFullPath, value);
            }
        }

        /// <summary>
        /// Determines whether this instance can be updated with the specified arguments.
        /// </summary>
        /// <param name="args">The args.</param>
        /// <param name="reasonNotUpdate">The reason not update.</param>
        /// <returns><c>true</c> if this instance can be  updated with the specified arguments; otherwise, <c>false</c>.</returns>
        public override bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // Every update is accepted here; locking in Update is what can still stop an edit.
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Updates this instance with the specified arguments.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void Update(UpdateArgs args)
        {
            // The card is locked before the base update so no changes are applied unless the lock
            // is taken.
            this.LockForModification(Identifier, "editing the properties", true);
            base.Update(args);
        }

        #region Deletion

        /// <summary>
        /// Gets the deletor for deleting  this instance.
        /// </summary>
        /// <returns></returns>
        public IDeletor<NetworkInterfaceCard> GetDeletor()
        {

            // The deletor is the root entity only when that is a StationNode; for any other root
            // this returns null.
            return this.RootEntity as StationNode;
        }

        /// <summary>
        /// Confirmations the message.
        /// </summary>
        /// <returns></returns>
        public string ConfirmationMessage()
        {
            // The invariant culture keeps the message format independent of the user's locale.
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }

        #endregion
    }
}
