using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines ViewModel extension provider
    /// </summary>
    /// <typeparam name="T">Specified type</typeparam>
    public class ViewModelExtensionProvider<T> : IExtensionProvider
        where T : IViewModelFactoryExtension, new()
    {
        /// <summary>
        /// Gets an extension instance.
        /// </summary>
        /// <returns>An instance of IClientExtension</returns>
        public IClientExtension GetExtensionInstance()
        {
            // A fresh T is created on every call, so providers never share a factory extension.
            return new DefaultViewModelFactoryExtensionProvider(new T());
        }
    }
}
