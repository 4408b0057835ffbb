/*
 * Server-extension contract that enforces protection on controllers of a system namespace, given
 * whether a password is set.
 */
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Systems
{
    public interface IEnforceOfflineSecurityExtension : IServerExtension
    {
        bool IsSupported(string entity);

        void EnforceProtectionForControllersWithoutStu(string systemNamespace, bool isPasswordSet);
    }
}
