/*
 * Holds a shared fault reason string for an invalid session.
 */
namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class WcfFaultReasons
    {
        public static readonly string InvalidSession = "Invalid Session";
    }
}
