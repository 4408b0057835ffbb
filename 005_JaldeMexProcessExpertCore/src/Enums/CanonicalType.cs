/*
 * Names the value types a parameter or pin can have; DataContract serialization uses the names of
 * the members that carry [EnumMember]. Many aliases let the names other parts use parse to the
 * same value: Enum.Parse with "INT", "Int32" or "DInt" yields 3, the value of Integer. An alias
 * adds no value of its own, so serialization writes the primary member's name, and ToString on a
 * shared value may return any of its names.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Core.Enums
{
	/// <summary>
	/// List of canonical types supported by Process Expert
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Enums")]
	public enum CanonicalType
	{
		/// <summary>
		/// String canonical type.
		/// A sequence of characters reflecting a textual expression.
		/// </summary>
		[EnumMember]
		String,

		/// <summary>
        /// Boolean canonical type.
		/// Represents boolean value: true or false.
		/// </summary>
		[EnumMember]
		Boolean,

		/// <summary>
        /// Float canonical type.
		/// A 4 byte floating point number.
		/// ANSI/IEEE Std 754-1985
		/// </summary>
		[EnumMember]
		Float,

		/// <summary>
        /// Integer canonical type.
		/// Integral number (number without fractional units)
		/// between -2147483648 and 2147483647
		/// </summary>
		[EnumMember]
		Integer,

		/// <summary>
        /// Double canonical type.
		/// An 8 byte floating point number.
		/// ANSI/IEEE Std 754-1985
		/// </summary>
		[EnumMember]
		Double,

		/// <summary>
        /// DateTime canonical type.
		/// Instant in time represented by date and time.
		/// It has the syntax yyyy-mm-ddThh:mm:ss.sss
		/// </summary>
		[EnumMember]
		DateTime,

		/// <summary>
        /// Date canonical type.
		/// A day on the calendar (yyyy-mm-dd)
		/// </summary>
		[EnumMember]
		Date,

		/// <summary>
        /// Time canonical type.
		/// Instant on a time scale (hh:mm:ss.ssss).
		/// </summary>
		[EnumMember]
		Time,

		/// <summary>
        /// Duration canonical type.
		/// Amount of time.
		/// </summary>
		[EnumMember]
		Duration,

		/// <summary>
        /// Variant canonical type.
		/// Must always contain a value of a defined type.
		/// The value of a variant may be any of the string canonical types or any other type defined in other sections.
		/// If an object provides a variant it is required that it is assigned a type. If there’s a default type
		/// specified it is not necessary to explicitly set it. If it is not specified then the provider of the variant
		/// has to set the type via the set operation.
		/// </summary>
		[EnumMember]
		Variant,

		/// <summary>
        /// Short canonical type.
		/// Integral number between -32768 and 32767.
		/// </summary>
		[EnumMember]
		Short,

		/// <summary>
        /// Byte canonical type.
		/// Integral number between -128 and 127.
		/// </summary>
		[EnumMember]
		Byte,

		/// <summary>
        /// Decimal canonical type.
		/// Arbitrary precision number where the precision is determined by the device.
		/// The implementation is supposed to preserve at least 15 significant digits. Beyond 15 digits, we can’t be
		/// sure that automation equipment won’t alter a number in some manner during operations. If there are 20 or
		/// 30 digits in the number, then we can’t be certain that the idea of precision will have any meaning.
		/// For example, if you try to convert the decimal value 0.1 to a binary floating-point number, you would get
		/// 0.100000001490116, which isn’t exact and would cause this condition.
		/// </summary>
		[EnumMember]
		Decimal,

		/// <summary>
        /// Unsigned Long canonical type.
		/// Integral number between 0 and 2^64 – 1.
		/// This ensures that the type works with today’s 64-bit systems.
		/// </summary>
		[EnumMember]
		UnsignedLong,

		/// <summary>
        /// Unsigned Integer canonical type.
		/// Integral number between 0 and 2^32 (4294967296) – 1.
		/// </summary>
		[EnumMember]
		UnsignedInt,

		/// <summary>
        /// Unsigned Short canonical type.
		/// Integral number between 0 and 2^16 – 1 (65535).
		/// </summary>
		[EnumMember]
		UnsignedShort,

		/// <summary>
        /// Unsigned Byte canonical type.
		/// Integral number between 0 and 255.
		/// </summary>
		[EnumMember]
		UnsignedByte,

		/// <summary>
        /// Long canonical type.
		/// Integral number between -2^63 and 2^63 - 1.
		/// This ensures that the type works with today’s 64-bit systems.
		/// </summary>
		[EnumMember]
		Long,

        /// <summary>
        /// Enum canonical type
        /// </summary>
        [EnumMember]
        Enum,

        /// <summary>
        /// Is needed when Canonical IO type is not defined.
        /// </summary>
        [EnumMember]
        Undefined,

        // Kinds the solver's converter tells apart (kept as text or as the raw date).
        [EnumMember]
        Unknown,

        /// <summary>
        /// Reference, XML, HTML and EventTime continue the implicit numbering after Unknown at 20,
        /// taking 21 to 24.
        /// </summary>
        [EnumMember]
        Reference,

        [EnumMember]
        XML,

        [EnumMember]
        HTML,

        [EnumMember]
        EventTime,

        // Other names the parts give the same types.
        Int = Integer,
        /// <summary>
        /// These aliases and the ones below compare equal to the member they name, so a switch can
        /// have only one case label per value and cannot list both.
        /// </summary>
        INT = Integer,
        Int32 = Integer,
        /// <summary>
        /// STRING is the upper-case alias of String, 0, which is also default(CanonicalType).
        /// </summary>
        STRING = String,
        Bool = Boolean,
        BOOL = Boolean,
        Enumeration = Enum,
        UnsignedInteger = UnsignedInt,
        /// <summary>
        /// Num maps to Double, the 8-byte type, not to Float.
        /// </summary>
        Num = Double,
        /// <summary>
        /// Any and Varies both map to Variant.
        /// </summary>
        Any = Variant,
        Varies = Variant,
        /// <summary>
        /// None, Unspecified and NotSpecified all equal Undefined, 19.
        /// </summary>
        None = Undefined,
        Unspecified = Undefined,
        NotSpecified = Undefined,

        // The templates' pin types: the controller types and the type names the parameter forms use.
        [EnumMember]
        Identifier,

        [EnumMember]
        Port,

        [EnumMember]
        SignedByte,

        [EnumMember]
        UnsignedString,

        // The type of a parameter that holds no value.
        [EnumMember]
        Null,

        /// <summary>
        /// Dword maps to UnsignedInt, 14, and DInt maps to Integer, 3.
        /// </summary>
        Dword = UnsignedInt,
        DInt = Integer,
        /// <summary>
        /// Real maps to the 4-byte Float, while LongRealNumber below maps to Double.
        /// </summary>
        Real = Float,
        Ref = Reference,
        BooleanType = Boolean,
        ByteType = Byte,
        DateTimeType = DateTime,
        DateType = Date,
        DecimalType = Decimal,
        DoubleType = Double,
        DurationType = Duration,
        FloatType = Float,
        IntegerType = Integer,
        /// <summary>
        /// LongIntegerType maps to Long, 17.
        /// </summary>
        LongIntegerType = Long,
        ShortType = Short,
        SignedByteType = SignedByte,
        StringType = String,
        TimeType = Time,
        UnsignedIntegerType = UnsignedInt,
        UnsignedLongType = UnsignedLong,
        UnsignedShortType = UnsignedShort,
        UnsignedStringType = UnsignedString,
        VarintType = Variant,

        // The names the template editor's type lists give them.
        Enum_string = String,
        /// <summary>
        /// The Enum_ names follow the primary members, e.g. Enum_duration is 8 and Enum_long is 17.
        /// </summary>
        Enum_boolean = Boolean,
        Enum_float = Float,
        Enum_integer = Integer,
        Enum_double = Double,
        Enum_dateTime = DateTime,
        Enum_date = Date,
        Enum_time = Time,
        Enum_duration = Duration,
        Enum_variant = Variant,
        Enum_short = Short,
        Enum_byte = Byte,
        Enum_UnsignedLong = UnsignedLong,
        Enum_UnsignedInt = UnsignedInt,
        Enum_UnsignedShort = UnsignedShort,
        Enum_UnsignedByte = UnsignedByte,
        Enum_long = Long,
        EnumerationType = Enum,
        /// <summary>
        /// DataValue1 to DataValue7 are aliases in mixed order: 1 Short, 2 Byte, 3 UnsignedInt, 4
        /// UnsignedShort, 5 UnsignedByte, 6 UnsignedLong, 7 Decimal.
        /// </summary>
        DataValue3 = UnsignedInt,
        DataValue4 = UnsignedShort,
        DataValue5 = UnsignedByte,
        /// <summary>
        /// DoubleInteger maps to Long, 17, not to Integer.
        /// </summary>
        DoubleInteger = Long,
        RealNumber = Float,
        /// <summary>
        /// DateAndTime maps to DateTime, 5, not to Date.
        /// </summary>
        DateAndTime = DateTime,
        /// <summary>
        /// TimeOfDay is not an alias: no other member has the value 200, so it compares unequal to
        /// Time, 7.
        /// </summary>
        TimeOfDay = 200,
        /// <summary>
        /// List maps to Enum, 18, as Enumeration and EnumerationType do.
        /// </summary>
        List = Enum,
        DataValue1 = Short,
        DataValue2 = Byte,
        DataValue6 = UnsignedLong,
        LongRealNumber = Double,
        DataValue7 = Decimal,
        DataValue1_String = UnsignedString,
        /// <summary>
        /// Like TimeOfDay, DataValue2_String carries a value, 201, that no other member has.
        /// </summary>
        DataValue2_String = 201
    }
}
