using System;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Marks a property that raises a property changed notification when its value changes.
    /// </summary>
    public sealed class RaisePropertyChangedAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RaisePropertyChangedAttribute"/> class.
        /// </summary>
        public RaisePropertyChangedAttribute()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RaisePropertyChangedAttribute"/> class.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        public RaisePropertyChangedAttribute(string name)
        {
        }
    }
}
