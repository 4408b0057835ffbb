/*
 * Persistent record of one parameter's full path, name, category, description and value, all
 * strings with public setters. Each setter calls OnModified only when the new value differs, so
 * assigning an equal string leaves no change record. Unlike the instance members in this
 * namespace, these calls do not pass updatingDerivedProperty, so the base default applies.
 */
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [Persistible]
    public class InstanceParameterInfo : Entity
    {
        [Persistent]
        private string _fullPath;

        [Persistent]
        public string FullPath
        {
            get { return _fullPath; }
            set
            {
                // String comparison is by content, so a new string with the same text counts as
                // unchanged.
                if (_fullPath != value)
                {
                    var oldValue = _fullPath;
                    _fullPath = value;
                    OnModified("FullPath", value, oldValue);
                }
            }
        }
        /// <summary>
        /// The attribute sits on both the backing field and the property, as with every value in
        /// this class.
        /// </summary>
        [Persistent]
        private string _name;

        [Persistent]
        public string Name
        {
            get { return _name; }
            set
            {
                if (_name != value)
                {
                    var oldValue = _name;
                    _name = value;
                    OnModified("Name", value, oldValue);
                }
            }
        }
        
        [Persistent]
        private string _category ;

        [Persistent]
        public string Category
        {
            get { return _category; }
            set
            {
                if (_category != value)
                {
                    var oldValue = _category;
                    _category = value;
                    OnModified("Category", value, oldValue);
                }
            }
        }
        
        [Persistent]
        private string _description ;

        [Persistent]
        public string Description
        {
            get { return _description; }
            set
            {
                if (_description != value)
                {
                    var oldValue = _description;
                    _description = value;
                    OnModified("Description", value, oldValue);
                }
            }
        }
        
        [Persistent]
        private string _value ;

        [Persistent]
        public string Value
        {
            get { return _value; }
            set
            {
                // A null value compared to a non-null one counts as a change and is recorded.
                if (_value != value)
                {
                    var oldValue = _value;
                    _value = value;
                    OnModified("Value", value, oldValue);
                }
            }
        }
    }
}
