/*
 * A client extension, so it carries metadata, that supplies a single IViewModelFactoryExtension
 * instance.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

    public interface IViewModelFactoryExtensionProvider :IClientExtension
    {
        IViewModelFactoryExtension ViewModelFactoryExtension { get; }
    }
}
