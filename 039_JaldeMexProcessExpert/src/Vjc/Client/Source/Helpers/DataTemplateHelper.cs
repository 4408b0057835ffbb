/*
 * Builds at runtime a DataTemplate whose ComboBox binds ViewModel.Mode and lists the Mode values
 * None, Primary and Standby.
 */
using System.IO;
using System.Windows;
using System.Windows.Markup;
using System.Xml;

namespace JaldeMex.ProcessExpert.Vjc.Client.Source.Helpers
{
    public static class DataTemplateHelper
    {
        public static DataTemplate GetModeDataTemplate()
        {
            string dtString = @"<DataTemplate xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation""
xmlns:Modes=""clr-namespace:JaldeMex.ProcessExpert.Vjc.Project;assembly=Vjc.Project.Contract"">
        <ComboBox SelectedItem=""{Binding ViewModel.Mode}"">
            <Modes:Mode>None</Modes:Mode>     
                 <Modes:Mode>Primary</Modes:Mode>          
                      <Modes:Mode>Standby</Modes:Mode>               
                       </ComboBox>               
                   </DataTemplate>";
            // The Modes prefix must resolve to the Vjc.Project.Contract assembly at load time; a
            // root other than DataTemplate makes the method return null.
            return XamlReader.Load(XmlReader.Create(new StringReader(dtString))) as DataTemplate;
        }
    }
}
