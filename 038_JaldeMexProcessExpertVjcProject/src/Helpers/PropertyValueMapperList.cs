namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The value limits of one object class of the object model: the maximum length of each
    /// property that must be validated, by property identifier.
    /// </summary>
    public class PropertyValueMapperList
    {
        private readonly Dictionary<string, string> propertyMapper = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Gets the length limit of each property, as written in the object model.
        /// </summary>
        public IDictionary<string, string> PropertyMapper
        {
            get { return this.propertyMapper; }
        }

        /// <summary>
        /// Records the length limit of a property; a later limit for the same property replaces it.
        /// </summary>
        public void AddProperty(string identifier, string length)
        {
            this.propertyMapper[identifier] = length;
        }
    }
}
