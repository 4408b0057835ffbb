namespace JaldeMex.ProcessExpert.Dashboard
{
    using System;

    /// <summary>
    /// Define the PropertyChanged raising for the property the attribute is for
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RaisePropertyChangedAttribute : Attribute
    {
        public RaisePropertyChangedAttribute()
        {
        }

        /// <summary>
        /// name may differ from the property's own name.
        /// </summary>
        public RaisePropertyChangedAttribute(string name)
        {
            this.Name = name;
        }

        public string Name
        {
            get;
            private set;
        }
    }
}
