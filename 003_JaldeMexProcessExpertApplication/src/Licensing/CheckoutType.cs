/*
 * Checkout modes numbered 0 to 2 by declaration order, so InstanceCountCheckout is the default
 * value.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public enum CheckoutType
    {
        [EnumMember]
        InstanceCountCheckout,
        [EnumMember]
        RestrictToOpenProjectAndTopologyExplorer,
        [EnumMember]
        InstanceCheckoutOnServerStart
    }
}
