/*
 * Picks a tree-node icon resource from a multi-binding of folder flags, a class-type key and an
 * optional design object, and looks the resource up through FrameViewRegistrationService. The
 * checks run in a fixed order: network root, then workspace, then plain root folder, then project
 * folder, and the first match wins. Null comes back when the key is not a Guid or no flag matches.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.EditInstance;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using System.Windows.Media;
using System;
using System.Globalization;
using System.Windows.Data;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Converters
{
    public class IconConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A flag is true only when the bound value is a boxed true, so a null or non-bool
            // value counts as false.
            bool isRootFolder = values[0] is bool && (bool)values[0];
            bool isNetworkRootFolder = values[1] is bool && (bool)values[1];
            bool isProjectFolder = values[2] is bool && (bool)values[2];
            bool isWorkSpaceFolder = values[3] is bool && (bool)values[3];
            Guid classTypeKey;

            // values[4] must render as a Guid string, or every flag is skipped and the method
            // returns null.
            if (Guid.TryParse(values[4].ToString(), out classTypeKey))
            {
                if (isNetworkRootFolder)
                {
                    // A GraphicDesign in values[5] supplies its own resource key, and any other
                    // value falls back to the fixed default key.
                    bool isAppDesign = values[5] is GraphicDesign;
                    if (isAppDesign)
                    {
                        return FrameViewRegistrationService.GetResource(classTypeKey, (values[5] as GraphicDesign).GraphicResourceKey);
                    }
                    else
                    {
                        return FrameViewRegistrationService.GetResource(classTypeKey, "TwsCompositeAppDesign");
                    }
                }
                if (isWorkSpaceFolder)
                {
                    bool isWorkspaceIcon = values[5] is GraphicDesign;
                    if (isWorkspaceIcon)
                    {
                        return FrameViewRegistrationService.GetResource(classTypeKey, (values[5] as GraphicDesign).GraphicResourceKey);
                    }
                    else
                    {
                        return FrameViewRegistrationService.GetResource(classTypeKey, "WorkspaceEditorIcon");
                    }
                }
                else if (isRootFolder && !isProjectFolder)
                {
                    // The "as Geometry" cast yields null for a resource of another type, while the
                    // two branches above return the resource uncast.
                    return FrameViewRegistrationService.GetResource(classTypeKey, ResourcesIcon.Folder.ToString()) as Geometry;
                }
                else
                {
                    // A root folder that is also a project folder lands here, so it gets the
                    // Application icon rather than the Folder icon.
                    if (isProjectFolder)
                    {
                        return FrameViewRegistrationService.GetResource(classTypeKey, ResourcesIcon.Application.ToString()) as Geometry;
                    }
                }
            }
            return null;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
