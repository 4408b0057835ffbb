/*
 * Collects the invalid rule tables and invalid parameters of an instance that fails validation,
 * returning them as a list of BaseRule groups. GetInstanceInvalidData runs the solver's rule
 * validation, then walks the solver instance and every nested ReferenceType depth-first. Each
 * invalid element or interface rule table becomes an ElementRule whose FeedData holds one RuleList
 * per column. Tables are sorted by type into element, interface or interface-element groups, and
 * invalid parameters go into a "Parameters" group. The groups live in fields that are created on
 * first use and never cleared, so a second call on the same object still carries the first call's
 * tables.
 */
namespace JaldeMex.ProcessExpert.Instantiation
{
    using System.Collections.Generic;
    using System.Linq;
    using JaldeMex.ProcessExpert.Instantiation.Transient;
    using JaldeMex.ProcessExpert.Solver;

    public class InstanceInvalidDataFetch
    {
        /// <summary>
        /// Each group stays null until its first table arrives, and null groups are left out of the
        /// result.
        /// </summary>
        private BaseRule interfaceRules;
        private BaseRule elementRules;
        private BaseRule interfaceElementRules;
        private BaseRule parameterRules;

        /// <summary>
        /// Prefixes every reported path.
        /// </summary>
        private string instanceId;

        public IList<BaseRule> GetInstanceInvalidData(Instance instance)
        {
            this.instanceId = instance.Identifier;
            var instanceInvalidData = new List<BaseRule>();
            // A valid instance returns null, but an invalid one with nothing found returns an
            // empty list, so callers must handle both.
            if (instance.IsValid)
            {
                return null;
            }

            // Rule validation runs before the validity flags below are read.
            instance.SolverInstance.ValidateRule(false);
            // The root is examined first, then GetData recurses into its descendants.
            this.InterfaceElementRuleGetData(instance.SolverInstance);
            this.GetData(instance.SolverInstance);

            if (!instance.SolverInstance.IsDataValid)
            {
                // All invalid parameters share one ElementRule. Its Path is overwritten on each
                // pass, so it ends up holding the last parameter's identifier.
                var parameterRule = new ElementRule();
                parameterRule.FeedData = new List<AbstractRule>();
                foreach (var parameter in instance.SolverInstance.InvalidParameters)
                {
                    parameterRule.Path = parameter.Identifier;

                    var parameterRuleData = new ParameterRule();

                    if (string.IsNullOrWhiteSpace(parameter.ParentPath))
                    {
                        parameterRuleData.Element = this.instanceId;
                    }
                    else
                    {
                        // The '|' separators become dots. For example, instance "I1" with parent
                        // path "A|B" gives "I1.A.B".
                        parameterRuleData.Element = this.instanceId + '.' + parameter.ParentPath.Replace('|', '.');
                    }

                    parameterRuleData.InvalidDetails = parameter.ValidationErrorMessage;
                    parameterRule.FeedData.Add(parameterRuleData);
                }

                this.parameterRules = new BaseRule("Parameters");
                this.parameterRules.Elements.Add(parameterRule);
            }

            // Groups are returned in this order: parameters, element, interface,
            // interface-element.
            if (this.parameterRules != null)
            {
                instanceInvalidData.Add(this.parameterRules);
            }

            if (this.elementRules != null)
            {
                instanceInvalidData.Add(elementRules);
            }

            if (this.interfaceRules != null)
            {
                instanceInvalidData.Add(this.interfaceRules);
            }

            if (this.interfaceElementRules != null)
            {
                instanceInvalidData.Add(this.interfaceElementRules);
            }

            return instanceInvalidData;
        }

        /// <summary>
        /// Visits each ReferenceType child, then that child's own children, depth-first.
        /// </summary>
        private void GetData(ReferenceType parameterInclude)
        {
            foreach (ReferenceType include in parameterInclude.Objects.OfType<ReferenceType>())
            {
                this.InterfaceElementRuleGetData(include);
                this.GetData(include);
            }
        }

        /// <summary>
        /// Only enabled, invalid includes are reported. Templates can add element and interface
        /// tables. Anything that is not a Template is cast to Role, which throws if it is not one,
        /// and adds only its element table.
        /// </summary>
        private void InterfaceElementRuleGetData(ReferenceType include)
        {
            if (!include.IsValid && include.IsEnabled)
            {
                var template = include as Template;

                if (template != null)
                {
                    if (!template.IsElementRuleValid)
                    {
                        if (!template.ElementRuleTable.IsValid)
                        {
                            this.AddTableToCollection(template, template.ElementRuleTable);
                        }
                    }

                    if (!template.IsInterfaceRuleValid)
                    {
                        if (!template.InterfaceRuleTable.IsValid)
                        {
                            this.AddTableToCollection(template, template.InterfaceRuleTable);
                        }
                    }
                }
                else
                {
                    var role = (Role)include;
                    if (!role.IsElementRuleValid)
                    {
                        if (!role.ElementRuleTable.IsValid)
                        {
                            this.AddTableToCollection(role, role.ElementRuleTable);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The path is built the same way as for parameters. Rows are copied into a new list, so
        /// the table's own rows are not changed when the first is dropped.
        /// </summary>
        private void AddTableToCollection(SolverItem type, RuleTable table)
        {
            var baseTable = new ElementRule();
            baseTable.Path = string.IsNullOrWhiteSpace(type.FullPath) ? this.instanceId : this.instanceId + '.' + type.FullPath.Replace('|', '.');
            baseTable.FeedData = new List<AbstractRule>();

            var rows = new List<RuleRow>();
            rows.AddRange(table.Rows);

            // With more than one row, the first row is left out. A single-row table keeps it.
            if (rows.Count > 1)
            {
                rows.RemoveAt(0);
            }

            for (int i = 0; i < rows.Count; i++)
            {
                // The first remaining row creates one RuleList per non-build cell, in cell order.
                // Later rows append to the RuleList at the same index, so every row needs the same
                // non-build cells in the same order. For example, cells c1 and c2 give FeedData
                // [c1, c2], and a later row's second non-build cell goes to FeedData[1].
                if (i == 0)
                {
                    var firstRow = rows[i];
                    foreach (var firstCell in firstRow.Cells.Where(rule => !rule.IsBuildRule))
                    {
                        var ruleList = new RuleList();
                        ruleList.Element = firstCell.Identifier;
                        ruleList.IsValid = firstCell.IsValid;
                        ruleList.Rules = new List<ProcessExpert.Instantiation.Rule>();

                        var rule = new ProcessExpert.Instantiation.Rule();
                        rule.IsValidCell = firstCell.IsValid;
                        rule.Name = firstRow.Identifier;
                        rule.IsConnected = firstCell.Value;
                        rule.Status = firstCell.RuleType.ToString();

                        ruleList.Rules.Add(rule);
                        baseTable.FeedData.Add(ruleList);
                    }
                }
                else
                {
                    var row = rows[i];
                    var j = 0;
                    foreach (var cell in row.Cells.Where(rule => !rule.IsBuildRule))
                    {
                        // A column's IsValid starts from its first cell and can only turn false
                        // afterwards, so it ends true only if every cell is valid.
                        if (!cell.IsValid)
                        {
                            ((RuleList)baseTable.FeedData[j]).IsValid = cell.IsValid;
                        }

                        ((RuleList)baseTable.FeedData[j]).Rules.Add(new ProcessExpert.Instantiation.Rule() { Name = row.Identifier, IsValidCell = cell.IsValid, IsConnected = cell.Value, Status = cell.RuleType.ToString() });
                        j++;
                    }
                }
            }

            // The table type picks the group. Any TableType without a case here is built but added
            // to no group.
            switch (table.TableType)
            {
                case RuleTableType.Functional:
                    if (this.elementRules == null)
                    {
                        this.elementRules = new BaseRule("Element Rules");
                    }

                    this.elementRules.Elements.Add(baseTable);
                    break;

                case RuleTableType.Interface:
                    if (this.interfaceRules == null)
                    {
                        this.interfaceRules = new BaseRule("Interface Rules");
                    }

                    this.interfaceRules.Elements.Add(baseTable);
                    break;

                case RuleTableType.InterfaceElement:
                    if (this.interfaceElementRules == null)
                    {
                        this.interfaceElementRules = new BaseRule("InterfaceElement Rules");
                    }

                    this.interfaceElementRules.Elements.Add(baseTable);
                    break;
            }
        }
    }
}
