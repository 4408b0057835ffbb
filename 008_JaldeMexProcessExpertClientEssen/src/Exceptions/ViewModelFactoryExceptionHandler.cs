/*
 * Passes the ViewModelFactoryException type to the exception handler service's IgnoreException,
 * from a method marked as a client startup task.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ExceptionHandler;

namespace JaldeMex.ProcessExpert.ClientEssentials.Exceptions
{
    public static class ViewModelFactoryExceptionHandler
    {
        [ClientStartupTask]
        public static void SubscribeViewModelFactoryException()
        {
            ExceptionHandlerSvc.Instance.IgnoreException(typeof(ViewModelFactoryException));
        }
    }
}
