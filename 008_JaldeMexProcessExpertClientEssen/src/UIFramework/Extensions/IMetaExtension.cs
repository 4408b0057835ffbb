namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    using System;

    /// <summary>
    /// Metadata used to match extensions to owner types, frame content types, stages and contexts.
    /// </summary>
    public interface IMetaExtension
    {
        /// <summary>
        /// Gets the name.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the stage in which a particular UI Element is to be extended
        /// </summary>
        string Stage { get; }

        /// <summary>
        /// Gets the type of owner.
        /// </summary>
        Type OwnerType { get; }

        /// <summary>
        /// Gets the type of the frame content.
        /// </summary>
        Type FrameContentType { get; }

        /// <summary>
        /// Gets the context.
        /// </summary>
        string Context { get; }

        /// <summary>
        /// Gets the participant.
        /// </summary>
        string Participant { get; }

    }
}
