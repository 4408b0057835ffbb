/*
 * Server-extension contract for offline security passwords: it sets or clears passwords on a
 * system's control files and on templates, reports forgotten system or template passwords into a
 * ResultObject<string>, and updates template contents by key, with isSupported checking an entity.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems.Commands;

namespace JaldeMex.ProcessExpert.Systems
{
    public interface IControlPasswordSetterExtension : IServerExtension
    {
        bool isSupported(string entity);

        /// <summary>
        /// oldPassword defaults to the empty string, so a call that supplies only a new password
        /// passes "" rather than null.
        /// </summary>
        bool SetOrClearPasswordOnControlFiles(PeSystem System, ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "");

        void ForgotSystemOfflineSecurityPassword(PeSystem system, ResultObject<string> result);

        void ForgotTemplateOfflineSecurityPassword(ResultObject<string> result);

        bool SetOrClearPasswordOnTemplates(ManageSystemOfflinePasswordResult result, string newPassword, string oldPassword = "");

        bool UpdateTemplateContnets(IList<long> contentKeys);
    }
}
