using System;

namespace JaldeMex.ProcessExpert.Utilities.MVVM
{
    /// <summary>
    /// Runs an action on a value only when the value is there.
    /// </summary>
    public static class ObjectExtensions
    {
        public static void IfNotNull<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }
    }
}
