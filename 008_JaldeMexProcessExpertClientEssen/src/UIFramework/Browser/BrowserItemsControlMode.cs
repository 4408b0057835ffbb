/*
 * Layout choices for browser items; FlatMode and SingleSelectandLazyLoader reuse Grid's and Tree's
 * values.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser
{
    public enum BrowserItemsControlMode
    {
        Grid,
        Tree,
        FlatMode = Grid,
        Searching,
        SingleSelectandLazyLoader = Tree
    }
}
