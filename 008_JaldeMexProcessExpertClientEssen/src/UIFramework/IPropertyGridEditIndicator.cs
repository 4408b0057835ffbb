namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// interface encapsulating the fact that a property grid is for editing or not
    /// this is typically relevant when there are 
    /// multiple ways of editing the same property grid
    /// </summary>
    public interface IPropertyGridEditIndicator
    {
        /// <summary>
        /// true if the property grid is for edition of its properties 
        /// false if the property grid is for display only
        /// </summary>
        bool IsEditingPropertyGrid { get; set; }
    }
}
