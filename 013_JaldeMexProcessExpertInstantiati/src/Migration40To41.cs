/*
 * Upgrades data from 4.0.0 to 4.1.0 by setting the stored default of each $Selection instance
 * parameter to the IsSelectedByDefault value of the matching solver parameter. CanMigrate gates
 * the step, and MigrateData runs the update and reports no summaries.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Instantiation
{
    public class Migration40To41 : IMigrationData
    {
        public bool CanMigrate(Version fromVersion, Version toVersion)
        {
            return fromVersion.Major == 4 && fromVersion.Minor == 0 && fromVersion.Build == 0
                && (toVersion.Major == 4 && toVersion.Minor == 1 && toVersion.Build == 0);
        }

        public System.Collections.Generic.List<MigrationSummary> MigrateData()
        {
            UpdateSelectionParameter();
            return new System.Collections.Generic.List<MigrationSummary>();
        }

        private static void UpdateSelectionParameter()
        {
            var instanceParameters = SvcExecutionContext.Current.DataProvider.Where<InstanceParameter>("Identifier = ?", new object[] { "$Selection" });
            Instance currentInstance = null;
            ProcessExpert.Solver.Template solverInstance = null;
            var fistParameterInInstance = false;
            foreach (var instanceParameter in instanceParameters)
            {
                var instance = instanceParameter.Instance;
                // The solver template is reloaded whenever a parameter's instance differs from the
                // previous parameter's, so parameters of one instance that arrive together share
                // one load.
                if (currentInstance != instance)
                {
                    currentInstance = instance;
                    fistParameterInInstance = true;
                    solverInstance = InstanceHelper.LoadSolverInstance(new ExternalSolver(), instance.Identifier, instance.Key, instance.Template);
                }

                // Parameters of an instance whose solver template loads as null are left
                // unchanged.
                if (solverInstance != null)
                {
                    var parameter = (ProcessExpert.Solver.SelectionParameter)solverInstance.GetParameter(instanceParameter.FullPath);
                    // Formatted with the invariant culture, a bool reads "True" or "False"; only
                    // defaults that differ from this text are rewritten.
                    var currentValue = parameter.IsSelectedByDefault.ToString(CultureInfo.InvariantCulture);
                    if (currentValue != instanceParameter.DefaultValue)
                    {
                        instanceParameter.DefaultValue = currentValue;
                        // Logs once per instance, at that instance's first changed parameter.
                        if (fistParameterInInstance)
                        {
                            fistParameterInInstance = false;
                            SvcExecutionContext.Current.ServiceHub.Logger.Info(CultureInfo.InvariantCulture, "Updated default value of $Selection parameters of {0}", instance.Identifier);
                        }
                    }
                }
            }
        }
    }
}
