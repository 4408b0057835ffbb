using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Instantiation;
using UiDataConverter = JaldeMex.ProcessExpert.DataTypeUtils.UiDataConverter;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
    public static class ParameterHelper
    {
        /// <summary>
        /// Direct parameters under path in display order, without the $InstanceID and $Selection
        /// entries.
        /// </summary>
        public static IList<InstanceParameter> GetParameters(Instance instance, string path)
        {
            return instance.ExposedParameters.OrderBy(e => e.Order)
                                .Where(parameter => parameter.ParentPath == path
                                    && parameter.Identifier != "$InstanceID"
                                    && parameter.Identifier != "$Selection").ToList();
        }

        /// <summary>
        /// Counts parameters in the whole subtree of elementPath, and whether one directly under it
        /// is modified.
        /// </summary>
        public static ParameterCountInfo GetParametersCountInfo(Instance instance, string elementPath)
        {
            int totalParams = 0;
            int modifiedParam = 0;
            bool ownParameterModified = false;

            // Prefix match is a first filter only; "A|B" would also catch "A|BC", so segments are
            // compared below.
            foreach (InstanceParameter p in instance.ExposedParameters.Where(parameter => parameter.ParentPath.StartsWith(elementPath, StringComparison.CurrentCultureIgnoreCase)
                                                                        && parameter.Identifier != "$InstanceID"
                                                                        && parameter.Identifier != "$Selection"))
            {
                var parentSplit = p.ParentPath.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                var elementPathSplit = elementPath.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

                //Compares values of individual elements of the paths to determine if the parameter p is the child of element at elementPath
                //For example, 
                //  if p.ParentPath is MyDataStruct.MySubStruct1.MySubStruct2.MySubStruct3
                //  and elementPath is MyDataStruct.MySubStruct1.MySubStruct2
                //  then total parameter count for element at elementPath must include those inside:
                //                                                                  MySubStruct2, MySubStruct3, and other structs inside MySubStruct3
                //  if p.ParentPath is MyDataStruct.MySubStruct1.MySubStruct5  
                //  and elementPath is MyDataStruct.MySubStruct1.MySubStruct2
                //  then total parameter count for element at elementPath must not include those inside MySubStruct5

                if (parentSplit.Any() && elementPathSplit.Any() && parentSplit.Length >= elementPathSplit.Length)
                {
                    int x = 0;
                    for (int i = 0; i < elementPathSplit.Length; i++)
                    {
                        if (parentSplit[i] == elementPathSplit[i])
                        {
                            x++;
                        }
                    }

                    if (x == elementPathSplit.Length)
                    {
                        totalParams++;
                        // Modified means a non-blank expression that differs from the default
                        // value.
                        if (!string.IsNullOrWhiteSpace(p.Expression) && p.Expression != p.DefaultValue)
                        {
                            modifiedParam++;
                            // Set only for parameters directly under elementPath, not deeper ones.
                            if (p.ParentPath == elementPath && ownParameterModified == false)
                            {
                                ownParameterModified = true;
                            }
                        }
                    }
                }
                else
                {
                    totalParams++;
                    if (!string.IsNullOrWhiteSpace(p.Expression) && p.Expression != p.DefaultValue)
                    {
                        modifiedParam++;
                        if (p.ParentPath == elementPath && ownParameterModified == false)
                        {
                            ownParameterModified = true;
                        }
                    }
                }
            }

            string convertedResult;
            string convertedTotalResult;

            // Counts are handed back as UI-formatted strings, not numbers.
            UiDataConverter.ConvertFromPlatformToUiFormat(modifiedParam.ToString(CultureInfo.InvariantCulture), JaldeMex.ProcessExpert.Core.Enums.CanonicalType.String, null, out convertedResult);
            UiDataConverter.ConvertFromPlatformToUiFormat(totalParams.ToString(CultureInfo.InvariantCulture), JaldeMex.ProcessExpert.Core.Enums.CanonicalType.String, null, out convertedTotalResult);

            return new ParameterCountInfo()
            {
                OwnParameterModified = ownParameterModified,
                ModifiedParameterCount = convertedResult,
                TotalParameterCount = convertedTotalResult
            };
        }

        public static bool IsLeafElement(Instance instance, string path)
        {
            // True when no exposed element has this path as parent.
            return instance.ExposedElements.Count(element => element.ParentPath == path) == 0;
        }

        public static bool HasParameters(Instance instance, string parentPath)
        {
            return instance.ExposedParameters.Any(parameter => parameter.ParentPath == parentPath
                                                        && parameter.Identifier != "$InstanceID"
                                                        && parameter.Identifier != "$Selection");
        }
    }

    /// <summary>
    /// Display strings for modified and total counts of a subtree, plus whether its own direct
    /// parameters changed.
    /// </summary>
    public class ParameterCountInfo
    {
        /// <summary>
        /// Gets or sets the number of modified parameters in the child tree
        /// </summary>
        public string ModifiedParameterCount { get; set; }

        /// <summary>
        /// Gets or sets the total number of parameters in the child tree
        /// </summary>
        public string TotalParameterCount { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the element has changed parameters
        /// </summary>
        public bool OwnParameterModified { get; set; }
    }
}
