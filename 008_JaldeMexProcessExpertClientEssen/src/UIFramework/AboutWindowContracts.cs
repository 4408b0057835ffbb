namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

    /// <summary>
    /// Gives the figures the About window shows for a type of object: its labelled counts, and how
    /// many instances exist and are allowed.
    /// </summary>
    public interface IAboutWindowFactory
    {
        IList<Tuple<string, int>> GetKeyValuePairs(Type type, IViewFrame frame);

        int GetMaximumInstanceCount(Type type, IViewFrame frame);

        int GetCurrentInstanceCount(Type type, IViewFrame frame);
    }

    /// <summary>
    /// The About window figures of the types one extension supports.
    /// </summary>
    public interface IAboutWindowFactoryExtension : IDisposable
    {
        IList<Tuple<string, int>> GetKeyValuePairs(Type type, IViewFrame frame);

        int GetMaximumInstanceCount(Type type, IViewFrame frame);

        int GetCurrentInstanceCount(Type type, IViewFrame frame);

        bool IsSupported(Type modelObjType);
    }

    public interface IAboutWindowFactoryExtensionProvider : IClientExtension
    {
        IAboutWindowFactoryExtension AboutWindowFactoryExtension { get; }
    }
}
