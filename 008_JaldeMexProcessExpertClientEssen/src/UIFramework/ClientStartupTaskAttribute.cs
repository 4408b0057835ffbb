namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// ClientStartupTask attribute
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public sealed class ClientStartupTaskAttribute : ExportAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ClientStartupTaskAttribute"/> class.
        /// </summary>
        public ClientStartupTaskAttribute()
            : base(typeof(Action))
        {
        }
    }
}
