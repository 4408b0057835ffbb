/*
 * Defines five template facet classes, each marked Persistible with Global = true and serialized
 * as a DataContract in one shared namespace. Message, Report, Trend and Variable derive from
 * VjcConstituent. Each of their constructors registers a fixed list of named variables through the
 * inherited CreateVariable, all with DirectionType.NA, a Boolean Disabled flag first and strings
 * after it. ServerEvent derives from VjcFacet instead and declares no variables. It reports a
 * fixed template type and adds Report to the base list of supported types, which ties the two
 * classes together. Message, Trend and Variable also return true from IsUnderscoreAllowed, while
 * Report keeps the inherited behaviour.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// This class represents the Message facet and it defines the information about it.
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Message : VjcConstituent
    {
        /// <summary>
        /// Constructor for the Message class.
        /// It instantiates the message variables.
        /// </summary>
        public Message()
        {
            // Registration runs in the constructor, so every new Message holds these twelve
            // variables before any caller can touch it: the Boolean Disabled flag first, then
            // eleven strings.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.Boolean, "Disabled",
                "Disables of the User Interface Messages generation");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Tag", "Tag Variable");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Identifier", "Code associated to the Message");
            // This variable has the same name as its class, and unlike its neighbours it is
            // created with only a name and no description.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Message");
            // Custom1 through Custom8 are eight generic string slots, each given its own name in
            // upper case as its description.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom1", "CUSTOM1");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom2", "CUSTOM2");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom3", "CUSTOM3");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom4", "CUSTOM4");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom5", "CUSTOM5");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom6", "CUSTOM6");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom7", "CUSTOM7");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom8", "CUSTOM8");
        }

        /// <summary>
        /// Allow the underscore.
        /// </summary>
        public override bool IsUnderscoreAllowed
        {
            // Returning true unconditionally lets this facet accept underscores, overriding
            // whatever the base class would answer.
            get { return true; }
        }
    }

    /// <summary>
    /// This class represents the Report facet and it defines the information about it.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    [Persistible(Global = true)]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Report.")]
    public class Report : VjcConstituent
    {
        /// <summary>
        /// Constructor for the Report class.
        /// It instantiates the report variables.
        /// </summary>
        public Report()
        {
            // Report registers eleven variables, the Boolean Disabled flag and ten strings. It
            // does not override IsUnderscoreAllowed, so unlike Message, Trend and Variable it
            // keeps the inherited answer.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.Boolean, "Disabled",
                "Disables of the Report generation");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Name", "Report Name");
            // Time, Period, Trig, Comment, Area and Action are created from a name alone, with no
            // description argument.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Time");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Period");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Trig");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "ReportFormatFile",
                "Report Format File");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Device", "Output Device");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Comment");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Area");
            // The short name Priv is kept as the variable name, and the description spells it out.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Priv", "Privilege");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Action");
        }
    }

    /// <summary>
    /// This class represents the ServerEvent facet and it defines the information about it
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    [Persistible(Global = true)]
    public class ServerEvent : VjcFacet
    {
        /// <summary>
        /// Type of facet of the server events.
        /// </summary>
        public override TemplateType Type
        {
            // This is a constant, so every ServerEvent reports the same template type whatever its
            // state.
            get { return TemplateType.SyntaxNonComputibleFacet; }
        }

        /// <summary>
        /// Get the types which are supported in this class
        /// </summary>
        /// <returns>The List of string containing the names of the supported Types</returns>
        public override System.Collections.Generic.List<string> GetSupportedTypes()
        {
            // The base class supplies the starting list, and this override only appends to it, so
            // every type the base already names stays supported.
            System.Collections.Generic.List<string> myList = base.GetSupportedTypes();
            // Appending the full type name of Report is what puts Report among the types a
            // ServerEvent supports. Each call adds it once to the list the base returned, so it
            // appears twice only if the base list already named it.
            myList.Add(typeof(Report).FullName);

            return myList;
        }
    }

    /// <summary>
    /// This class represents the Trend facet and it defines the information about it.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    [Persistible(Global = true)]
    public class Trend : VjcConstituent
    {
        /// <summary>
        /// Constructor for the Trend class.
        /// It instantiates the trend variables.
        /// </summary>
        public Trend()
        {
            // Trend registers eighteen variables, the Boolean Disabled flag followed by seventeen
            // strings, which is the longest list after Variable.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.Boolean, "Disabled",
                "Disables of the Trend Tag generation");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Name", "Trend Name");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Expr", "Expresion");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Trig", "Trigger");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "SamplePer", "Sample Period");
            // This is a string template variable named Type. It is just one entry in the variable
            // set, not a property of the class.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Type", "Type");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Comment", "COMMENT");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "FileName", "File Name");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "StorMethod", "Storage Method");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Area");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Priv", "Privilege");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "EngUnits");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Format");
            // The description reads as a number of files, but the variable is created as a string,
            // so nothing here checks that its value is numeric.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Files", "Num. Files");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Time");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Period");
            // Historize and ItemName close the list, and Variable ends with the same two names.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Historize", "Historize");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "ItemName", "Item Name");
        }

        /// <summary>
        /// Allow underscore.
        /// </summary>
        public override bool IsUnderscoreAllowed
        {
            // Returning true unconditionally lets Trend accept underscores, as Message does.
            get { return true; }
        }
    }

    /// <summary>
    /// This class represents the Variable facet and it defines the information about it.
    /// </summary>
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Variable : VjcConstituent
    {
        /// <summary>
        /// Type
        /// </summary>
        public override string Type
        {
            // The getter always returns the constant text Variable Tag, whatever has been assigned
            // to the property.
            get { return "Variable Tag"; }
            set
            {
                // The incoming value is handed to Helper.Drain and not stored, so assigning Type
                // never changes what the getter returns.
                Helper.Drain(value);
            }
        }

        /// <summary>
        /// Constructor for the Variable class.
        /// It instantiates the variable variables
        /// </summary>
        public Variable()
        {
            // Variable registers twenty-two variables, the most of any class here: the Disabled
            // flag, then twenty-one strings covering address, scaling, display, eight custom slots
            // and history.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.Boolean, "Disabled",
                "Disables of the Variable Tag generation");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Name");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Addr", "Address");
            // This template variable, described as Data Type, lives in the variable set and is
            // separate from the Type property above, which is fixed to Variable Tag.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Type", "Data Type");
            // The four scale variables pair raw and engineering ranges. They are created as
            // strings, so nothing here checks that they are numeric or that zero lies below full.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "RawZero", "Raw Zero Scale");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "RawFull", "Raw Full Scale");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "EngZero", "Eng Zero Scale");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "EngFull", "Eng Full Scale");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "EngUnits", "Eng Units");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Format", "Format");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Deadband", "Deadband");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Comment", "Comment");
            // These are the same eight generic custom slots that Message registers, with matching
            // names and descriptions.
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom1", "CUSTOM1");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom2", "CUSTOM2");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom3", "CUSTOM3");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom4", "CUSTOM4");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom5", "CUSTOM5");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom6", "CUSTOM6");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom7", "CUSTOM7");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Custom8", "CUSTOM8");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "Historize", "Historize");
            CreateVariable(Core.Enums.DirectionType.NA, Core.Enums.CanonicalType.String, "ItemName", "Item Name");
        }

        /// <summary>
        /// Allow underscore.
        /// </summary>
        public override bool IsUnderscoreAllowed
        {
            // Returning true unconditionally lets Variable accept underscores, matching Message
            // and Trend.
            get { return true; }
        }
    }
}
