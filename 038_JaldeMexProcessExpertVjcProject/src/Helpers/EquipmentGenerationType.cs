/*
 * Three equipment generation modes; Implicit, declared first, is zero.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    /// <summary>
    /// EquipmentGenerationType enum
    /// </summary>
    public enum EquipmentGenerationType
    {
        Implicit,
        Explicit,
        Hybrid
    }
}
