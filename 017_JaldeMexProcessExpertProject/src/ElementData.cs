/*
 * Persistible entity recording one element's path, class name, identifier, type and a map from
 * parameter identifier to string value. Every property setter writes only when the value differs,
 * then reports the change through OnModified with the new and old values. Update snapshots a
 * ParticipantElement's parameters into the map, and GetGeneratedValue reads a value back by a
 * Parameter's identifier.
 */
namespace JaldeMex.ProcessExpert.Project
{
    using Data;
    using Data.Attribute;
    using Solver;
    using System.Collections.Generic;
    using System.Linq;

    [Persistible]
    public class ElementData : Entity
    {
        [Persistent] 
        private string _path;
        [Persistent] 
        private string _className;
        [Persistent] 
        private string _identifier;
        [Persistent] 
        private string _type;
        [Persistent] 
        private IDictionary<string, string> _parameterValueMapping;

        /// <summary>
        /// Assigns through the properties, so each value that differs from the field raises
        /// OnModified. The map starts empty, so GetGeneratedValue returns null until Update runs.
        /// </summary>
        public ElementData(string path, string className, string identifier, string type)
        {      
            Path = path;
            ClassName = className;
            Identifier = identifier;
            Type = type;

            ParameterValueMapping = new Dictionary<string, string>();
        }
 
        [Persistent]
        public string Path
        {
            get
            {
                return _path;
            }

            set
            {
                // String inequality compares content, so assigning an equal string produces no
                // modification event.
                if (_path != value)
                {
                    var oldValue = _path;
                    _path = value;
                    OnModified("Path", value, oldValue, false);
                }
            }
        }

        [Persistent]
        public string ClassName
        {
            get
            {
                return _className;
            }

            set
            {
                if (_className != value)
                {
                    var oldValue = _className;
                    _className = value;
                    OnModified("ClassName", value, oldValue, false);
                }
            }
        }
        [Persistent]
        public string Identifier
        {
            get
            {
                return _identifier;
            }

            set
            {
                if (_identifier != value)
                {
                    var oldValue = _identifier;
                    _identifier = value;
                    OnModified("Identifier", value, oldValue, false);
                }
            }
        }
        [Persistent]
        public string Type
        {
            get
            {
                return _type;
            }

            set
            {
                if (_type != value)
                {
                    var oldValue = _type;
                    _type = value;
                    OnModified("Type", value, oldValue, false);
                }
            }
        }

        [Persistent]
        public IDictionary<string, string> ParameterValueMapping
        {
            get
            {
                return _parameterValueMapping;
            }

            private set
            {
                // For the map this comparison is by reference: changing entries inside the
                // existing dictionary raises nothing, which is why Update assigns a new one.
                if (_parameterValueMapping != value)
                {
                    var oldValue = _parameterValueMapping;
                    _parameterValueMapping = value;
                    OnModified("ParameterValueMapping", value, oldValue, false);
                }
            }
        }

        internal void Update(ParticipantElement element)
        {
            // Builds a new dictionary keyed by each parameter's Identifier. ToDictionary throws on
            // two parameters sharing an identifier, or on a null identifier, and the old map then
            // stays in place. Example: parameters A = "1" and B = "2" give {A: "1", B: "2"}.
            ParameterValueMapping = element.Parameters.ToDictionary(param => param.Identifier, param => param.GetStringValue());
        }

        internal string GetGeneratedValue(Parameter parameter)
        {
            string value;
            // A missing identifier leaves value at its default, so the method returns null instead
            // of throwing.
            ParameterValueMapping.TryGetValue(parameter.Identifier, out value);
            return value;
        }
    }
}
