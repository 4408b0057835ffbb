/*
 * Applies a template update to one or more elements of an aggregate template and reports, as an
 * ExpectedObjectsResult, which objects to expect and which are obsolete. Each per-element pass
 * calls UpdateElement on the aggregate, then reads entity states from the current Context's
 * holder: the first added element, the deleted elements and the modified bindings. If the update
 * returned bindings, the client must confirm through a ReplaceObsoleteElements request, and a
 * missing or cancelling reply aborts with OperationCanceledException. With auto-deferral,
 * AutoDeferElement compares the replaced Include with the new one and defers members the new
 * include gained.
 */
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.Templatization.Feedbacks;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Source.Commands
{

    public class UpdateTemplateHelper
    {


        /// <summary>
        /// Runs UpdateTemplateForElement once per target and merges results, removing duplicates
        /// with Distinct. An IncludedPort target's Role replaces roleType, and since the parameter
        /// itself is reassigned, later non-port targets keep that role; e.g. targets [port with
        /// Role R, block] are both updated with R.
        /// </summary>
        public static ExpectedObjectsResult UpdateTemplateForElements(Entity aggregate, List<object> allTargets, BaseTemplate reference, RoleType roleType,
          bool isAutoDeferred = false)
        {

            List<object> expected = new List<object>();
            List<object> obsolete = new List<object>();
            foreach (var iTarget in allTargets)
            {
                IncludedPort paramIncludedPortTarget = iTarget as IncludedPort;
                if (paramIncludedPortTarget != null)
                {
                    roleType = paramIncludedPortTarget.Role;
                }
                ExpectedObjectsResult expectedObjectsResult = UpdateTemplateForElement(aggregate, iTarget, reference, roleType, isAutoDeferred);
                if (expectedObjectsResult.ExpectedObjects.Any())
                {
                    expected.AddRange(expectedObjectsResult.ExpectedObjects);
                }
                if (expectedObjectsResult.ObsoleteObjects.Any())
                {
                    obsolete.AddRange(expectedObjectsResult.ObsoleteObjects);
                }
            }
            return new ExpectedObjectsResult(expected.Distinct().ToList(), obsolete.Distinct().ToList());

        }


        public static ExpectedObjectsResult UpdateTemplateForElement(Entity aggregate, object target, BaseTemplate reference, RoleType roleType,
            bool isAutoDeferred = false)
        {
            // Holder state is reachable only through a Context; with any other provider an empty
            // result is returned and no update is made.
            Context context = SvcExecutionContext.Current.DataProvider as Context;
            if (context == null)
            {
                return new ExpectedObjectsResult();
            }

            // The aggregate must be a BaseTemplate or the cast throws; the bindings returned here
            // are the ones the client is asked to confirm below.
            List<Binding> expected = ((BaseTemplate)aggregate).UpdateElement(target, reference, roleType, isAutoDeferred).ToList();
            List<object> eosFound = new List<object>();
            List<object> oosFound = new List<object>();
            // Entity states are read after UpdateElement so they reflect its changes; only the
            // first element in the Added state is reported.
            Element newElement = context.Holder.All<Element>().FirstOrDefault(e => e.EntityState == EntityState.Added);
            // This query is lazy: it is enumerated later, after AutoDeferElement may have changed
            // the holder, so it reflects states at that time.
            IEnumerable<Element> deletedElement = context.Holder.All<Element>().Where(e => e.EntityState == EntityState.Deleted);

            // Materialised now, so bindings modified later by auto-deferral are not in this list.
            List<Binding> modifiedBindings = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.Modified).ToList();

            if (newElement != null)
            {
                eosFound.Add(newElement);
            }

            if (isAutoDeferred)
            {
                AutoDeferElement(aggregate, context, eosFound, oosFound, newElement, deletedElement);
            }
            // Modified bindings go into both lists, so the caller sees them as replaced and as
            // expected again.
            eosFound.AddRange(modifiedBindings);
            oosFound.AddRange(deletedElement);
            oosFound.AddRange(modifiedBindings);

            // In a composite, a modified binding whose source is deferred also puts that source
            // into both lists.
            if (aggregate is Composite)
            {
                foreach (Binding modifiedBinding in modifiedBindings)
                {
                    if (Composite.IsDeferred(modifiedBinding.Source))
                    {
                        oosFound.Add(modifiedBinding.Source);
                        eosFound.Add(modifiedBinding.Source);
                    }
                }
            }



            if (expected.Any())
            {
                // The target is the sender and its identifier names the block; the bindings from
                // UpdateElement are listed as obsolete.
                ReplaceObsoleteElements request = new ReplaceObsoleteElements(target) { ObsoleteBindings = expected, BlockIdentifier = JaldeMex.ProcessExpert.Core.Utils.GetIdentifier(target) };

                CommandFeedbackReply reply = SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(request) as CommandFeedbackReply;
                // A reply that is null or not a CommandFeedbackReply counts as a cancel, so the
                // update throws instead of going on without confirmation.
                if (reply == null || reply.Cancel)
                {
                    throw new System.OperationCanceledException();
                }
                // After confirmation the bindings from UpdateElement are reported as obsolete.
                oosFound.AddRange(expected);
            }
            return new ExpectedObjectsResult(eosFound, oosFound);
        }

        /// <summary>
        /// Does anything only when the first deleted element and the new element are both Include
        /// objects. It finds new selections, exposed parameters and exposed ports whose target
        /// identifier matches no old member, asks the composite to defer them, then appends
        /// bindings in the Added state and the deferred sources of those bindings to the caller's
        /// lists. The aggregate must be a Composite here or the cast throws.
        /// </summary>
        private static void AutoDeferElement(Entity aggregate, Context context, List<object> expected, List<object> obsolete, Element newElement, IEnumerable<Element> oldElements)
        {
            Include oldInclude = oldElements.FirstOrDefault() as Include;
            Include newInclude = newElement as Include;
            if (oldInclude != null && newInclude != null)
            {
                IEnumerable<Selection> oldSelections = oldInclude.Members.Collect<Selection>();
                List<Selection> listOfDeletedOldSelections = new List<Selection>();
                foreach (Selection oldSelection in oldSelections)
                {
                    if (oldSelection.EntityState == EntityState.Deleted)
                    {
                        listOfDeletedOldSelections.Add(oldSelection);
                    }
                }
                IEnumerable<ExposedParameter> oldExposedParameters = oldInclude.Members.Collect<ExposedParameter>();
                List<ExposedParameter> DeletedOldExposedParameters = new List<ExposedParameter>();
                foreach (ExposedParameter oldExposedParameter in oldExposedParameters)
                {
                    if (oldExposedParameter.EntityState == EntityState.Deleted)
                    {
                        DeletedOldExposedParameters.Add(oldExposedParameter);
                    }
                }
                IEnumerable<ExposedPort> oldExposedPorts = oldInclude.Members.Collect<ExposedPort>();
                List<ExposedPort> DeletedOldExposedPorts = new List<ExposedPort>();
                foreach (ExposedPort oldExposedPort in oldExposedPorts)
                {
                    if (oldExposedPort.EntityState == EntityState.Deleted)
                    {
                        DeletedOldExposedPorts.Add(oldExposedPort);
                    }
                }
                IEnumerable<Selection> newSelections = newInclude.Members.Collect<Selection>();
                List<Selection> listOfAddedNewSelections = new List<Selection>();
                foreach (Selection newselection in newSelections)
                {
                    if (newselection.EntityState == EntityState.Added)
                    {
                        listOfAddedNewSelections.Add(newselection);
                    }
                }
                IEnumerable<ExposedParameter> newExposedParameters = newInclude.Members.Collect<ExposedParameter>();
                List<ExposedParameter> AddedNewExposedParameters = new List<ExposedParameter>();
                foreach (ExposedParameter newExposedParameter in newExposedParameters)
                {
                    if (newExposedParameter.EntityState == EntityState.Added)
                    {
                        AddedNewExposedParameters.Add(newExposedParameter);
                    }
                }
                IEnumerable<ExposedPort> newExposedPorts = newInclude.Members.Collect<ExposedPort>();
                List<ExposedPort> AddedNewExposedPorts = new List<ExposedPort>();
                foreach (ExposedPort newExposedPort in newExposedPorts)
                {
                    if (newExposedPort.EntityState == EntityState.Added)
                    {
                        AddedNewExposedPorts.Add(newExposedPort);
                    }
                }
                List<Selection> compareAddedNewSelections = new List<Selection>();

                // Every new selection is checked against all old ones; a member with a null Target
                // never matches and so counts as new. E.g. old targets {A, B} and new {B, C} give
                // [C]. With no old selections the list stays empty.
                if (oldSelections != null && oldSelections.Any())
                {
                    foreach (var member in newSelections)
                    {
                        if (!oldSelections.Any(m => (null != m.Target) && (null != member.Target) && m.Target.Identifier.Equals(member.Target.Identifier)))
                        {
                            compareAddedNewSelections.Add(member);
                        }
                    }

                }

                List<ExposedParameter> compareAddedNewExposedParameters = new List<ExposedParameter>();
                // Only exposed parameters already in the Added state are compared here.
                if (oldExposedParameters != null && oldExposedParameters.Any())
                {
                    foreach (var member in AddedNewExposedParameters)
                    {
                        if (!oldExposedParameters.Any(m => (null != m.Target) && (null != member.Target) && m.Target.Identifier.Equals(member.Target.Identifier)))
                        {
                            compareAddedNewExposedParameters.Add(member);
                        }
                    }
                }

                List<ExposedPort> compareAddedNewExposedPorts = new List<ExposedPort>();
                if (oldExposedPorts != null && oldExposedPorts.Any())
                {
                    // As with selections, all new exposed ports are compared, whatever their
                    // state.
                    foreach (var member in newExposedPorts)
                    {
                        if (!oldExposedPorts.Any(m => (null != m.Target) && (null != member.Target) && m.Target.Identifier.Equals(member.Target.Identifier)))
                        {
                            compareAddedNewExposedPorts.Add(member);
                        }
                    }
                }

                ((Composite)aggregate).DeferUnboundDeferrables(newInclude, true, true, true, compareAddedNewSelections, compareAddedNewExposedParameters, compareAddedNewExposedPorts);

                // This takes every binding in the Added state in the holder after deferral, not
                // only those deferral created.
                List<Binding> modifiedBindings = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.Added).ToList();
                if (modifiedBindings != null)
                {
                    expected.AddRange(modifiedBindings);
                }

                // Deferred sources of these bindings go into both lists, matching the handling of
                // modified bindings in the caller.
                if (aggregate is Composite)
                {
                    foreach (Binding modifiedBinding in modifiedBindings)
                    {
                        if (Composite.IsDeferred(modifiedBinding.Source))
                        {
                            obsolete.Add(modifiedBinding.Source);
                            expected.Add(modifiedBinding.Source);
                        }
                    }
                }
            }
        }

    }
}
