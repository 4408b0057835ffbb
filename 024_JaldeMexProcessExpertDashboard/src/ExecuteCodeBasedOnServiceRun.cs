/*
 * Runs caller-supplied actions depending on whether a fixed Windows service is stopped. Each call
 * reads the status once through a ServiceController that is disposed afterwards. If reading the
 * status throws InvalidOperationException, ExecuteIfStopped and ExecuteOneOrAnother treat the
 * service as stopped, while ExecuteIfNotStopped runs nothing.
 */
using System;
using System.ServiceProcess;

namespace JaldeMex.ProcessExpert.Dashboard
{
    public static class ExecuteCodeBasedOnServiceRun
    {
        public static void ExecuteIfStopped(Action action)
        {
            try
            {
                using (ServiceController controller = new ServiceController { ServiceName = "SE-ServerManager-EcoStruxureProcessExpert" })
                {
                    ServiceControllerStatus status = controller.Status;

                    // Only Stopped qualifies, so pending states such as StartPending or
                    // StopPending skip the action.
                    if (status == ServiceControllerStatus.Stopped)
                        action();
                }
            }
            catch (InvalidOperationException)
            {
                // A status that cannot be read is handled like a stopped service, so the action
                // still runs.
                action();
            }
        }

        public static void ExecuteIfNotStopped(Action action)
        {
            try
            {
                using (ServiceController controller = new ServiceController { ServiceName = "SE-ServerManager-EcoStruxureProcessExpert" })
                {
                    ServiceControllerStatus status = controller.Status;

                    // Every state other than Stopped counts as running here, including Paused and
                    // the pending transitions.
                    if (status != ServiceControllerStatus.Stopped)
                        action();
                }
            }
            catch (InvalidOperationException)
            {
                // Do nothing as this means service is not installed
            }
        }

        public static void ExecuteOneOrAnother(Action actionIfServiceStopped, Action actionIfServiceStarted)
        {
            try
            {
                using (ServiceController controller = new ServiceController { ServiceName = "SE-ServerManager-EcoStruxureProcessExpert" })
                {
                    ServiceControllerStatus status = controller.Status;

                    // Exactly one of the two actions runs when the status can be read.
                    if (status == ServiceControllerStatus.Stopped)
                        actionIfServiceStopped();
                    else
                        actionIfServiceStarted();
                }
            }
            catch (InvalidOperationException)
            {
                // If the status can't be read, the stopped branch is the fallback, matching
                // ExecuteIfStopped.
                actionIfServiceStopped();
            }
        }
    }
}
