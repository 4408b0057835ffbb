/*
 * Turns generation, assignment, facet-in-use and candidate states into display text for bindings.
 * Generation and assignment states map to localized resource strings, and unmatched values reuse
 * the NonGenerated or Assigned text. The other two types use their own ToString output. Null or
 * any other type gives an empty string, and converting back returns null.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.ProjectWorkArea.Source;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public class StateToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string localizedString = string.Empty;
            if (value != null)
            {
                if (value is Project.GenerationState)
                {
                    switch ((Project.GenerationState) value)
                    {
                        case Project.GenerationState.Generated:
                            localizedString = ProjectTextResources.Generated;
                            break;
                        case Project.GenerationState.NoneGenerated:
                            localizedString = ProjectTextResources.NonGenerated;
                            break;
                        case Project.GenerationState.Error:
                            // A generation Error is shown with the Inconsistent text.
                            localizedString = ProjectTextResources.Inconsistent;
                            break;
                        case Project.GenerationState.Unlinked:
                            localizedString = ProjectTextResources.Unlinked;
                            break;
                        case Project.GenerationState.Moved:
                            localizedString = ProjectTextResources.Moved;
                            break;
                        default:
                            localizedString = ProjectTextResources.NonGenerated;
                            break;
                    }
                }
                else if (value is Project.AssignmentState)
                {
                    switch ((Project.AssignmentState)value)
                    {
                        case Project.AssignmentState.Assigned:
                            localizedString = ProjectTextResources.Assigned;
                            break;
                        case Project.AssignmentState.NotAssigned:
                            localizedString = ProjectTextResources.Unassigned;
                            break;
                        case Project.AssignmentState.Error:
                            // An assignment Error is shown with the Deleted text, so the same enum
                            // member name gets different wording from the generation Error case.
                            localizedString = ProjectTextResources.Deleted;
                            break;
                        case Project.AssignmentState.OutOfDate:
                            localizedString = ProjectTextResources.OutOfDate;
                            break;
                        default:
                            localizedString = ProjectTextResources.Assigned;
                            break;
                    }
                }
                else if(value is FacetInUseState || value is CandidateState)
                {
                    // These two types are not looked up in resources. The text is whatever their
                    // ToString returns, which for an enum is the member name.
                    localizedString = value.ToString();
                }
            }

            // Unknown input returns string.Empty rather than null, so bound text shows blank.
            return localizedString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
