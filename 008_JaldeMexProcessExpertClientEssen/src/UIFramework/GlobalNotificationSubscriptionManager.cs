/*
 * Finds the global notification subscribers held by the internal extension repository and calls
 * Subscribe on each during Initialize, then Unsubscribe on the same list during Shutdown. If
 * Initialize never ran or the repository was not found, the field stays null and Shutdown does
 * nothing.
 */
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class GlobalNotificationSubscriptionManager
    {
        private IList<IGlobalNotificationSubscriber> subscribers;

        /// <summary>
        /// Initialize Global notification subscriber objects
        /// </summary>
        public void Initialize()
        {
            var internalExtRepository = ExtensionRepository.Instance.GetInnerRepository<InternalExtensionsRepository>();
            if (internalExtRepository != null)
            {
                // A repository without a subscriber list yields an empty list, so the loop below
                // simply runs zero times.
                subscribers = internalExtRepository.Subscribers ??  new List<IGlobalNotificationSubscriber>();
            }

            if (subscribers != null && subscribers.Count > 0)
            {
                foreach (var subscriber in subscribers)
                {
                    subscriber.Subscribe();
                }
            }
        }

        public void Shutdown()
        {
            if (subscribers != null && subscribers.Count > 0)
            {
                foreach (var subscriber in subscribers)
                {
                    subscriber.Unsubscribe();
                }
            }
        }
    }
}
