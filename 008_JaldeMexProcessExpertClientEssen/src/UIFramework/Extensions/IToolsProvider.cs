/*
 * A client extension pairing a CanProvideTools check for a type with GetTools, which returns
 * IBaseTool instances for that type and call context.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    using System;
    using System.Collections.Generic;

    public interface IToolsProvider : IClientExtension, IResourceProvider
    {
        bool CanProvideTools(Type type, object sender, params object[] e);

        List<IBaseTool> GetTools(Type type, object sender, params object[] e);
    }
}
