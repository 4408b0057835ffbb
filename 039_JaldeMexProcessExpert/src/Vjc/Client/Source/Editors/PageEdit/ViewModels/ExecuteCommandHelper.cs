/*
 * Queues, at background dispatcher priority, a query asking whether the wrapped model's tool slot
 * is released. Until that query completes, it marks the owner view model busy and the wrap
 * container as closing.
 */
using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project.Queries;

namespace JaldeMex.ProcessExpert.Vjc.Client.Source.Editors.PageEdit.ViewModels
{
    public static class ExecuteCommandHelper
    {
        public static void CheckToolStatus(WrapContainerViewModel viewmodel, string toolSlotIdentity)
        {
            // BeginInvoke returns at once, so the caller goes on before the query starts or any
            // flag is set.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    IDomainObjectService domainObjService = viewmodel.OwnerViewModel.Frame.DomainObjectService;
                    IsToolSlotReleased toolslotReleaseQuery = new IsToolSlotReleased
                    {
                        Target = viewmodel.WrapViewModel.Model,
                        toolSlotIdentity
                                                                       = toolSlotIdentity,
                    };

                        // The flags are raised only after the query has started and are cleared in
                        // its completion callback; between the two, the owner shows busy and the
                        // container counts as closing.
                        QueryInvocation toolslotStatusQueryInvocation = domainObjService.ExecuteQuery(toolslotReleaseQuery);

                        IBusyIndicator viewModel = viewmodel.OwnerViewModel as IBusyIndicator;
                        viewModel.IsBusy = true;
                        viewmodel.closingInProgress = true;
                        toolslotStatusQueryInvocation.OnInvocationCompleted(() =>
                            {
                                viewModel.IsBusy = false;
                                viewmodel.closingInProgress = false;
                            });
                }));
        }
    }
}
