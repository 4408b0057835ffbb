/*
 * Builds multi-line tooltip text for a catalog item from eight bound values: status, import flag,
 * linked and dependent equipment, IP and template conflicts, invalid names and invalid actions.
 * Convert passes one string through a fixed chain of Prepare helpers. Each helper adds a titled
 * section, with lines separated by carriage returns, only when its list has entries. An empty
 * result becomes null, so no tooltip is shown.
 */
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Data;
    using Explorer.Catalog;
    using Resources;

    public class TooltipConverter : IMultiValueConverter
    {
        /// <summary>
        /// values must hold at least eight entries. An entry of the wrong list type becomes null,
        /// and its section is skipped.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            object status = values[0];
            object isImport = values[1];
            var linkedItems = values[2] as List<CatalogEquipmentViewModel>;
            var dependantItems = values[3] as List<CatalogEquipmentViewModel>;
            var ipConflicts = values[4] as List<CatalogItemIpConflict>;
            var templateConflicts = values[5] as List<CatalogItemTemplateConflict>;
            var invalidNames = values[6] as List<CatalogItemInvalidName>;
            var invalidActions = values[7] as List<CatalogItemInvalidName>;

            // Order matters. The invalid-name and invalid-action steps replace the text instead of
            // appending to it, so either one discards everything before it. Linked and dependent
            // items are then appended after it.
            var result = PrepareStatus(status, isImport, ipConflicts, templateConflicts);
            result = PrepareConflictsIp(ipConflicts, result);
            result = PrepareTemplateConflicts(templateConflicts, result);
            result = PrepareInvalidNames(invalidNames, result);
            result = PrepareInvalidActions(invalidActions, result);
            result = PrepareItems(linkedItems, TopologyTextResources.LinkedItems, result);
            result = PrepareItems(dependantItems, TopologyTextResources.DependenciesItems, result);

            return string.IsNullOrEmpty(result) ? null : result;
        }

        /// <summary>
        /// The leading \r is added only when text already exists, so the tooltip never starts with
        /// an empty line. Example: prior text X, title N and items A, B give X\rN:\rA\rB.
        /// </summary>
        private static string PrepareItems(IReadOnlyCollection<CatalogEquipmentViewModel> items, string name, string result)
        {
            if (items != null && items.Count > 0)
            {
                result = !string.IsNullOrEmpty(result)
                     ? result + string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2}{3}", "\r", name, "\r", string.Join("\r", items.Select(i => i.NameToShow)))
                     : string.Format(CultureInfo.InvariantCulture, "{0}:{1}{2}", name, "\r", string.Join("\r", items.Select(i => i.NameToShow)));
            }

            return result;
        }

        /// <summary>
        /// Lists each conflict on its own line as Identifier - Version under the TemplateConflict
        /// title. Unlike PrepareItems, no colon follows the title.
        /// </summary>
        private static string PrepareTemplateConflicts(IReadOnlyCollection<CatalogItemTemplateConflict> templateConflicts, string result)
        {
            if (templateConflicts != null && templateConflicts.Count > 0)
            {
                var templates = string.Join("\r", templateConflicts.Select(c => string.Format(CultureInfo.InvariantCulture, "{0} - {1}", c.Identifier, c.Version)));
                result = !string.IsNullOrEmpty(result)
                    ? result + string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", "\r", TopologyTextResources.TemplateConflict, "\r", string.Join("\r", templates))
                    : string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", TopologyTextResources.TemplateConflict, "\r", string.Join("\r", templates));
            }

            return result;
        }

        /// <summary>
        /// Overwrites result with the InValidName title followed by one Message per line, formatted
        /// with the current culture.
        /// </summary>
        private static string PrepareInvalidNames(IReadOnlyCollection<CatalogItemInvalidName> invalidNames, string result)
        {
            if (invalidNames != null && invalidNames.Count > 0)
            {
                var templates = string.Join("\r", invalidNames.Select(c => string.Format(CultureInfo.CurrentCulture, "{0}", c.Message)));
                result = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", TopologyTextResources.InValidName, "\r", string.Join("\r", templates));
            }

            return result;
        }

        /// <summary>
        /// Works like PrepareInvalidNames but uses the InValidAction title. It runs later, so when
        /// both lists have entries only the invalid actions remain before the item lists.
        /// </summary>
        private static string PrepareInvalidActions(IReadOnlyCollection<CatalogItemInvalidName> invalidActions, string result)
        {
            if (invalidActions != null && invalidActions.Count > 0)
            {
                var templates = string.Join("\r", invalidActions.Select(c => string.Format(CultureInfo.CurrentCulture, "{0}", c.Message)));
                result = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", TopologyTextResources.InValidAction, "\r", string.Join("\r", templates));
            }

            return result;
        }

        /// <summary>
        /// Each IP conflict becomes one line, Address - Path - Network, under the IpConflicts
        /// title.
        /// </summary>
        private static string PrepareConflictsIp(IReadOnlyCollection<CatalogItemIpConflict> ipConflicts, string result)
        {
            if (ipConflicts != null && ipConflicts.Count > 0)
            {
                var templates = string.Join("\r", ipConflicts.Select(c => string.Format(CultureInfo.InvariantCulture, "{0} - {1} - {2}", c.Address, c.Path, c.Network)));
                result = !string.IsNullOrEmpty(result)
                    ? result + string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}{3}", "\r", TopologyTextResources.IpConflicts, "\r", string.Join("\r", templates))
                    : string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", TopologyTextResources.IpConflicts, "\r", string.Join("\r", templates));
            }

            return result;
        }

        /// <summary>
        /// Returns status text only for an imported item (isImport a boxed true) whose IP and
        /// template conflict lists are both present and empty. Otherwise it returns an empty
        /// string, and the following sections start the text.
        /// </summary>
        private static string PrepareStatus(object status, object isImport, IReadOnlyCollection<CatalogItemIpConflict> ipConflicts, IReadOnlyCollection<CatalogItemTemplateConflict> templateConflicts)
        {
            var result = string.Empty;

            if (status != null && isImport != null && isImport is bool && (bool)isImport)
            {
                if (ipConflicts != null && ipConflicts.Count == 0 && templateConflicts != null && templateConflicts.Count == 0)
                {
                    // The unboxing cast throws if status is not a boxed CatalogItemStatus or its
                    // underlying integer type.
                    var statusValue = (CatalogItemStatus)status;
                    switch (statusValue)
                    {
                        case CatalogItemStatus.Resolve:
                            result = TopologyTextResources.ToBeResolve;
                            break;

                        case CatalogItemStatus.Type:
                            result = TopologyTextResources.TypeConflict;
                            break;

                        case CatalogItemStatus.Exist:
                            result = TopologyTextResources.ExistsConflict;
                            break;

                        default:
                            // Statuses without their own resource text fall back to the enum's
                            // ToString text.
                            result = status.ToString();
                            break;
                    }
                }
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException();
        }
    }
}
