/*
 * Checkout kinds; values after the first follow implicitly as 1 and 2.
 */
namespace JaldeMex.ProcessExpert.Application.Licensing
{
    public enum CheckoutType
    {
        InstanceCountCheckout = 0,
        RestrictToOpenProjectAndTopologyExplorer,
        InstanceCheckoutOnServerStart,
    }
}
