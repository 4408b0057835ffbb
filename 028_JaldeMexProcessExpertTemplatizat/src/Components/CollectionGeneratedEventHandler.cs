/*
 * Event delegate that receives the sender as object and a CollectionGeneratedEventArgs payload.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public delegate void CollectionGeneratedEventHandler(object sender, CollectionGeneratedEventArgs e);
}
