/*
 * Adds extension methods that read and write public properties by name, resolved against the
 * object's runtime type.
 */
using System;
using System.Reflection;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public static class ReflectionExtension
    {
        /// <summary>
        /// If no public property has this name, GetProperty returns null and the call throws
        /// NullReferenceException.
        /// </summary>
        public static object GetValue(this object sender, String property) { return sender.GetType().GetProperty(property).GetValue(sender,null); }
        /// <summary>
        /// The cast throws InvalidCastException when the stored value is not a T; boxed value types
        /// must match exactly.
        /// </summary>
        public static T GetValue<T>(this object sender, String property) { return (T)sender.GetValue(property); }
        public static void SetValue(this object sender, String property, object value) { sender.GetType().GetProperty(property).SetValue(sender, value); }
    }
}
