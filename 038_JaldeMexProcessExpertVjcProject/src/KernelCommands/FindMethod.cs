/*
 * Internal lookup keys; None comes first, so it is zero.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project.KernelCommands
{
    internal enum FindMethod
    {
        None,
        GeneratedName,
        InstanceName,
        InstanceFacetName,
        AnimationNumber
    }
}
