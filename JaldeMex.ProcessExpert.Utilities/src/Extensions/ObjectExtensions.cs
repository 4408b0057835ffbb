namespace JaldeMex.ProcessExpert.Utilities.Extensions
{
    /// <summary>
    /// Reads a property of an object by name, for filtering and sorting grid columns.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The text of the named property (a dotted path reads nested properties); empty when the
        /// object, the property or its value is missing.
        /// </summary>
        public static string GetValue(this object item, string propertyName)
        {
            object current = item;
            foreach (var name in (propertyName ?? string.Empty).Split('.'))
            {
                var property = current == null ? null : current.GetType().GetProperty(name);
                current = property == null ? null : property.GetValue(current, null);
            }

            return current == null ? string.Empty : current.ToString();
        }
    }
}
