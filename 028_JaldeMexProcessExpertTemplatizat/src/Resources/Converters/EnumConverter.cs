/*
 * Supplies fixed tables that pair display strings from Strings with enum values for states,
 * version and state update strategies, directions, protection, canonical data types, duplicate
 * actions and interface pin directions. Each table has its own static field and is built lazily:
 * the getter reads the field, fills a new Dictionary on the first call, stores it, and returns
 * that same instance on every later call. Some getters return it as IDictionary and others as
 * plain IEnumerable, whose items are KeyValuePair<string, object> entries with the text as Key and
 * the boxed enum as Value. GetState reads the table from GetStateType to turn a state name back
 * into its display text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters
{
    public static class EnumConverter
    {
        /// <summary>
        /// One cache field per getter, null until that getter first runs. The getter then keeps the
        /// built dictionary here, so every caller receives and shares the same mutable instance,
        /// and a change made by one caller is seen by all later callers.
        /// </summary>
        private static IDictionary<string, object> stateType;
        private static IDictionary<string, object> stateObsoleteType;
        /// <summary>
        /// Holds only the Approved and Deprecated entries of the full state table, filled by
        /// GetApprovedDeprecatedStateType.
        /// </summary>
        private static IDictionary<string, object> stateApprovedDeprecatedType;
        private static IDictionary<string, object> stateApprovedAndNotType;
        private static IDictionary<string, object> directionType;
        private static IDictionary<string, object> updateVersionStrategy;
        private static IDictionary<string, object> updateStateStrategy;
        private static IDictionary<string, object> updateProtectionType;
        private static IDictionary<string, object> canonicalType;
        /// <summary>
        /// Holds the same entries as canonicalType except the one for CanonicalType.Enum.
        /// </summary>
        private static IDictionary<string, object> canonicalTypeWithoutEnum;
        private static IDictionary<string, object> duplicateActionType;
        private static IDictionary<string, object> interfacePinDirections;

        public static IDictionary<string, object> GetDuplicateActionType()
        {
            // The table is built in a local and is stored in the field only once it is complete.
            // If an Add throws, the field stays null and the next call starts over.
            IDictionary<string, object> list = duplicateActionType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                // Dictionary.Add throws ArgumentException on a repeated key, so the Strings texts
                // within one table must all differ. This rule holds for every table in the class.
                list.Add(Strings.Duplicate, DuplicateActionType.Duplicate);
                list.Add(Strings.Replace, DuplicateActionType.Replace);
                list.Add(Strings.None, DuplicateActionType.None);
                duplicateActionType = list;
            }

            return list;
        }

        /// <summary>
        /// Offers Approved, Deprecated and Obsolete, leaving out the NotApproved entry that
        /// GetStateType includes.
        /// </summary>
        public static IEnumerable GetObsoleteStateType()
        {
            IDictionary<string, object> list = stateObsoleteType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Approved, StateType.Approved);
                list.Add(Strings.Deprecated, StateType.Deprecated);
                list.Add(Strings.Obsolete, StateType.Obsolete);
                stateObsoleteType = list;
            }

            return list;
        }

        /// <summary>
        /// Offers only Approved and Deprecated.
        /// </summary>
        public static IEnumerable GetApprovedDeprecatedStateType()
        {
            IDictionary<string, object> list = stateApprovedDeprecatedType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Approved, StateType.Approved);
                list.Add(Strings.Deprecated, StateType.Deprecated);
                stateApprovedDeprecatedType = list;
            }

            return list;
        }

        /// <summary>
        /// The full four-state table. It is returned as IDictionary because GetState searches its
        /// entries by value.
        /// </summary>
        public static IDictionary<string, object> GetStateType()
        {
            IDictionary<string, object> list = stateType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Approved, StateType.Approved);
                list.Add(Strings.Deprecated, StateType.Deprecated);
                list.Add(Strings.NotApproved, StateType.NotApproved);
                list.Add(Strings.Obsolete, StateType.Obsolete);
                stateType = list;
            }

            return list;
        }

        /// <summary>
        /// Offers Approved and NotApproved, leaving out Deprecated and Obsolete.
        /// </summary>
        public static IEnumerable GetApprovedNotApprovedStateType()
        {
            IDictionary<string, object> list = stateApprovedAndNotType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Approved, StateType.Approved);
                list.Add(Strings.NotApproved, StateType.NotApproved);
                stateApprovedAndNotType = list;
            }

            return list;
        }

        /// <summary>
        /// Maps a StateType member name to its display text. When the input is not a StateType
        /// name, it returns the input unchanged, so null comes back as null.
        /// </summary>
        public static string GetState(string stateValue)
        {
            StateType state;

            // This Enum.TryParse overload is case-sensitive and also accepts numeric strings. Null
            // or an unknown name makes it fail.
            if (!System.Enum.TryParse(stateValue, out state))
            {
                return stateValue;
            }

            // Finds the entry whose Value equals the parsed state and returns its Key. For
            // example, "Deprecated" parses to StateType.Deprecated, the second entry matches, and
            // Strings.Deprecated is returned. A parsed value with no entry in the table, such as a
            // numeric string for an unlisted value, makes First throw InvalidOperationException.
            return GetStateType().First(p => p.Value is StateType && (StateType)p.Value == state).Key;
        }

        /// <summary>
        /// Version strategies, with UpdateVersionStrategy.Custom shown under the LxCustom text.
        /// </summary>
        public static IDictionary<string, object> GetUpdateVersionStrategy()
        {
            IDictionary<string, object> list = updateVersionStrategy;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.NewBuild, UpdateVersionStrategy.NewBuild);
                list.Add(Strings.NewMajor, UpdateVersionStrategy.NewMajor);
                list.Add(Strings.NewMinor, UpdateVersionStrategy.NewMinor);
                list.Add(Strings.LxCustom, UpdateVersionStrategy.Custom);
                updateVersionStrategy = list;
            }

            return list;
        }

        /// <summary>
        /// Uses the UpdateStateStrategy enum, not StateType, although its first three texts match
        /// those of the state tables. NotApproved has no entry here, and Custom reuses the LxCustom
        /// text.
        /// </summary>
        public static IDictionary<string, object> GetUpdateStateStrategy()
        {
            IDictionary<string, object> list = updateStateStrategy;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Approved, UpdateStateStrategy.Approved);
                list.Add(Strings.Deprecated, UpdateStateStrategy.Deprecated);
                list.Add(Strings.Obsolete, UpdateStateStrategy.Obsolete);
                list.Add(Strings.LxCustom, UpdateStateStrategy.Custom);
                updateStateStrategy = list;
            }

            return list;
        }
        /// <summary>
        /// Input, Output and InOut directions, cached in directionType.
        /// </summary>
        public static IEnumerable GetDirectionType()
        {
            IDictionary<string, object> list = directionType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.LxDirectionxInput, DirectionType.Input);
                list.Add(Strings.LxDirectionxOutput, DirectionType.Output);
                list.Add(Strings.LxDirectionxInOut, DirectionType.InOut);
                directionType = list;
            }

            return list;
        }

        /// <summary>
        /// Protected, unprotected and read-only, cached in the field named updateProtectionType.
        /// </summary>
        public static IEnumerable GetProtectionType()
        {
            IDictionary<string, object> list = updateProtectionType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.LxProtected, ProtectionType.Protected);
                list.Add(Strings.LxUnprotected, ProtectionType.Unprotected);
                list.Add(Strings.LxReadOnly, ProtectionType.ReadOnly);
                updateProtectionType = list;
            }

            return list;
        }
        /// <summary>
        /// Seventeen primitive canonical types followed by CanonicalType.Enum, eighteen entries in
        /// all.
        /// </summary>
        public static IEnumerable GetCanonicalType()
        {
            IDictionary<string, object> list = canonicalType;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.LxString, CanonicalType.Enum_string);
                list.Add(Strings.LxBoolean, CanonicalType.Enum_boolean);
                list.Add(Strings.LxFloat, CanonicalType.Enum_float);
                list.Add(Strings.LxInteger, CanonicalType.Enum_integer);
                list.Add(Strings.LxDouble, CanonicalType.Enum_double);
                list.Add(Strings.LxDateTime, CanonicalType.Enum_dateTime);
                list.Add(Strings.LxDate, CanonicalType.Enum_date);
                list.Add(Strings.LxTime, CanonicalType.Enum_time);
                list.Add(Strings.LxDuration, CanonicalType.Enum_duration);
                list.Add(Strings.LxVariant, CanonicalType.Enum_variant);
                list.Add(Strings.LxShort, CanonicalType.Enum_short);
                list.Add(Strings.LxByte, CanonicalType.Enum_byte);
                list.Add(Strings.LxUnsignedLong, CanonicalType.Enum_UnsignedLong);
                list.Add(Strings.LxUnsignedInt, CanonicalType.Enum_UnsignedInt);
                list.Add(Strings.LxUnsignedShort, CanonicalType.Enum_UnsignedShort);
                list.Add(Strings.LxUnsignedByte, CanonicalType.Enum_UnsignedByte);
                list.Add(Strings.LxLong, CanonicalType.Enum_long);
                // Only this table offers CanonicalType.Enum. GetCanonicalTypeWithoutEnum repeats
                // the other seventeen entries in the same order without it.
                list.Add(Strings.LxEnum, CanonicalType.Enum);
                canonicalType = list;
            }
            return list;
        }
        /// <summary>
        /// Builds its own dictionary rather than filtering the one from GetCanonicalType. The two
        /// caches are therefore independent, and editing one table leaves the other unchanged.
        /// </summary>
        public static IEnumerable GetCanonicalTypeWithoutEnum()
        {
            IDictionary<string, object> list = canonicalTypeWithoutEnum;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.LxString, CanonicalType.Enum_string);
                list.Add(Strings.LxBoolean, CanonicalType.Enum_boolean);
                list.Add(Strings.LxFloat, CanonicalType.Enum_float);
                list.Add(Strings.LxInteger, CanonicalType.Enum_integer);
                list.Add(Strings.LxDouble, CanonicalType.Enum_double);
                list.Add(Strings.LxDateTime, CanonicalType.Enum_dateTime);
                list.Add(Strings.LxDate, CanonicalType.Enum_date);
                list.Add(Strings.LxTime, CanonicalType.Enum_time);
                list.Add(Strings.LxDuration, CanonicalType.Enum_duration);
                list.Add(Strings.LxVariant, CanonicalType.Enum_variant);
                list.Add(Strings.LxShort, CanonicalType.Enum_short);
                list.Add(Strings.LxByte, CanonicalType.Enum_byte);
                list.Add(Strings.LxUnsignedLong, CanonicalType.Enum_UnsignedLong);
                list.Add(Strings.LxUnsignedInt, CanonicalType.Enum_UnsignedInt);
                list.Add(Strings.LxUnsignedShort, CanonicalType.Enum_UnsignedShort);
                list.Add(Strings.LxUnsignedByte, CanonicalType.Enum_UnsignedByte);
                list.Add(Strings.LxLong, CanonicalType.Enum_long);
                canonicalTypeWithoutEnum = list;
            }
            return list;
        }

        /// <summary>
        /// Producer and Consumer values of InspectorInterfacePinDirection, cached in
        /// interfacePinDirections.
        /// </summary>
        public static IEnumerable GetDirections()
        {
            IDictionary<string, object> list = interfacePinDirections;
            if (list == null)
            {
                list = new Dictionary<string, object>();
                list.Add(Strings.Producer, InspectorInterfacePinDirection.Producer);
                list.Add(Strings.Consumer, InspectorInterfacePinDirection.Consumer);

                interfacePinDirections = list;
            }

            return list;
        }
    }
}
