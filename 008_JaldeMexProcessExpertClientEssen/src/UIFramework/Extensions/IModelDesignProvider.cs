/*
 * CanProvideRepresentation answers whether a type is handled; GetRepresentationResourceKey returns
 * its design resource information; both take a sender and extra arguments.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    using System;

    public interface IModelDesignProvider : IClientExtension , IResourceProvider
    {
        bool CanProvideRepresentation(Type type, object sender, params object[] e);
        ResourceDesignInformation GetRepresentationResourceKey(Type type, object sender, params object[] e);
    }
}
