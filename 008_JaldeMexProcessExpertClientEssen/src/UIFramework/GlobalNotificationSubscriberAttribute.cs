namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Global notification subscriber attribute of type <see cref="IGlobalNotificationSubscriber"/>
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class GlobalNotificationSubscriberAttribute : ExportAttribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GlobalNotificationSubscriberAttribute"/> class.
        /// </summary>
        public GlobalNotificationSubscriberAttribute()
            : base(typeof(IGlobalNotificationSubscriber))
        {
        }
    }
}
