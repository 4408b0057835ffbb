/*
 * Direct is 0 and therefore the default value, and Transform is 1.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public enum InspectorInterfacePinMode
    {
        Direct = 0,
        Transform = 1
    }
}
