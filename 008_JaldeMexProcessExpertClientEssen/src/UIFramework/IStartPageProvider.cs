using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// An extension point that provides a view frame instance to be used as start frame depending on the open client type.
    /// </summary>
    /// <remarks>
    /// The open client type is the type that is registered in the connection to the server
    /// </remarks>
    public interface IStartPageProvider : IClientExtension
    {
        /// <summary>
        /// Creates the start page.
        /// </summary>
        /// <param name="targetArea">The area in which start page has to be opened.</param>
        /// <param name="clientType">Type of the client.</param>
        /// <returns>
        /// new View frame instance. It can return null if the provider is not able to create a frame instance
        /// </returns>
        IViewFrame CreateStartPage(IWorkArea targetArea, ClientType clientType);

        /// <summary>
        /// Determines whether [can provide start page].
        /// </summary>
        /// <param name="clientType">Type of the client.</param>
        /// <returns>
        ///   <c>true</c> if [can provide start page] otherwise <c>false</c>
        /// </returns>
        bool CanProvideStartPage(ClientType clientType);
    }
}
