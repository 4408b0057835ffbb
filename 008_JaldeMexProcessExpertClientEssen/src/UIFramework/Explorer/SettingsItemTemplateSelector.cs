using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer
{
    /// <summary>
    /// Selects the template of an item of an explorer's settings; work areas derive it for settings of their own.
    /// </summary>
    public class SettingsItemTemplateSelector : DataTemplateSelector
    {
    }
}
