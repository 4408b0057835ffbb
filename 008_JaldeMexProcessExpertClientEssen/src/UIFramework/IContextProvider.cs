namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;

    /// <summary>
    /// What a frame's content works on: the frame, the aggregate it shows and free attributes.
    /// </summary>
    public interface IContentContext
    {
        IViewFrame ViewFrame { get; }

        object Aggregate { get; }

        ViewModelBase AggregateViewModel { get; set; }

        Dictionary<string, object> Attributes { get; }
    }

    /// <summary>
    /// Gives the context of what it shows.
    /// </summary>
    public interface IContextProvider
    {
        IContentContext ContextInfo { get; }
    }
}
