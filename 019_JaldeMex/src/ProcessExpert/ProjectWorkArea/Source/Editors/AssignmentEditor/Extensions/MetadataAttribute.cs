using System;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Source.Editors.AssignmentEditor.Extensions
{
    /// <summary>
    /// The metadata type the project extension names in its MetadataInformation.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class MetadataAttribute : Attribute
    {
    }
}
