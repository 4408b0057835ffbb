using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface for  UiContext filter service
    /// This service is capable of filtering a list of UiContext to keep only the ones applicable to selected model
    /// </summary>
    public interface IUiContextFilter
    {
        /// <summary>
        /// Determines whether the specified model is supported for the given UiContext or not.
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="uiContext">The UiContext.</param>
        /// <returns>Boolean indicating whether the model is supported by the UiContext or not</returns>
        bool IsSupportedForContext(object model, object uiContext);

        /// <summary>
        /// Determines whether the specified model is supported for the given UiContext or not.
        /// </summary>
        /// <typeparam name="T">Type of the element to check against the UiContext.</typeparam>
        /// <param name="model">The model</param>
        /// <param name="uiContext">The UiContext.</param>
        /// <returns>Boolean indicating whether the model is supported by the UiContext or not</returns>
        bool IsSupportedForContext<T>(T model, object uiContext);
    }

    /// <summary>
    /// Interface for UiContext filter extension
    /// to filter the UiContext list (and keep only the ones applicable to selected model)
    /// </summary>
    public interface IUiContextFilterExtension
    {
        /// <summary>
        /// Determines whether the specified model is supported for the given UiContext or not.
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="uiContext">The UiContext.</param>
        /// <returns>Boolean indicating whether the model is supported by the UiContext or not</returns>
        bool IsSupportedForContext(object model, object uiContext);

        /// <summary>
        /// Determines whether the specified model is supported for the given UiContext or not.
        /// </summary>
        /// <typeparam name="T">Type of the element to check against the UiContext.</typeparam>
        /// <param name="model">The model</param>
        /// <param name="uiContext">The UiContext.</param>
        /// <returns>Boolean indicating whether the model is supported by the UiContext or not</returns>
        bool IsSupportedForContext<T>(T model, object uiContext);

        /// <summary>
        /// Indicates whether the extension is capable of filtering contexts applicalbe to the specified Model Object Type
        /// </summary>
        /// <param name="modelObjType">Model Object Type</param>
        /// <returns>Boolean indicating whether the extension is capable of filtering contexts applicalbe to the specified Model Object Type</returns>
        bool IsSupported(System.Type modelObjType);
    }

    /// <summary>
    /// Extension point for Ui Context Filter service
    /// </summary>
    public interface IUiContextFilterExtensionProvider : IClientExtension
    {
        /// <summary>
        /// The Ui Context Filter extension
        /// </summary>
        IUiContextFilterExtension UiContextFilterExtension { get; }
    }
}
