namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// <example>
    ///            <extensions:Extension  RequestedExtensionPointId="UiPropertyDisplayer" HandledBy="WorkOrder.Extensions.WorkOrderSpecificPropertyDisplayer"/>
    ///            <TextBlock Text="{Binding PropertiesDisplayer.ShowProperty, Delay=2000}" Height="20" MinWidth="30" Margin="2"></TextBlock>
    /// </example>
    /// </summary>
    public interface IUiPropertyDisplayer
    {
        /// <summary>
        /// Determines whether this instance [can show properties].
        /// </summary>
        /// <returns>True if it is possible to show properties otherwise false</returns>
        bool CanShowProperties();

        /// <summary>
        /// Shows the properties.
        /// </summary>
        void ShowProperties();

        /// <summary>
        /// State flags for whether properties are being shown and whether they are visible.
        /// </summary>
        bool IsShowingProperties { get; set; }

        bool IsPropertiesVisible { get; set; }
    }
}
