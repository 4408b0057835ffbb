// Contracts of the template model: each names a kind of template element, implemented by the class
// of that name; the exposed, deferred and included kinds name the element they stand for. Pins,
// selections, parameters, constants and exposed elements are what bindings join (IBindable);
// blocks and members are named (IIdentifiable).
namespace JaldeMex.ProcessExpert.Templatization
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;

    public interface IMember : IIdentifiable { }
    public interface IPin : IMember, IBindable { }
    public interface IVariable : IPin { }
    public interface IProperty : IPin { }
    public interface INested : IPin { }
    public interface IElementary : IPin { }
    public interface IArgument : IPin { }
    public interface ISelection : IMember, IBindable { }
    public interface IParameter : IBindable { }
    public interface IConstant : IBindable { }
    public interface IAttribute { }
    public interface IBlock : IIdentifiable { }
    public interface IFunction : IBlock { }
    public interface ITransform : IBlock { }
    public interface IConstituent : IBlock { }
    public interface ILeftRight { }
    public interface ITemplate { }
    public interface IElement { }
    public interface ISignable { }
    public interface IVersionable { }
    public interface IParsable { }

    /// <summary>An element that shows another one outside its template.</summary>
    public interface IExposed<out T>
    {
        T Target { get; }
    }

    /// <summary>An element whose target is chosen later, when the template is used.</summary>
    public interface IDeferred<out T> { }

    /// <summary>An element that brings another template's element in.</summary>
    public interface IIncluded<out T>
    {
        T Target { get; }
    }

    public interface ISupportedTypesProvider
    {
        List<string> GetSupportedTypes();
    }

    public interface ISupportedTypesLimitProvider
    {
        List<ObjectLimit> GetSupportedTypesLimit();
    }
}
