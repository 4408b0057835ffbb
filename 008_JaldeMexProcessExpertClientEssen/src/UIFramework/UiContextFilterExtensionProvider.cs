using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Defines UI context filter extension provider
    /// </summary>
    /// <typeparam name="T">Specified type</typeparam>
    public class UiContextFilterExtensionProvider<T> : IExtensionProvider where T : IUiContextFilterExtension, new()
    {
        /// <summary>
        /// Gets an extension instance.
        /// </summary>
        /// <returns>An instance of IClientExtension</returns>
        public IClientExtension GetExtensionInstance()
        {
            // A fresh T is created on every call, so each returned extension has its own filter
            // instance.
            return new DefaultUiContextFilterExtensionProvider(new T());
        }
    }
}
