using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Equipment facet for data templates. It lists the variable, alarm, trend and message blocks a
    /// data template may contain.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Data : VjcFacet
    {
        #region properties

        /// <summary>
        /// Gets the <see cref="JaldeMex.ProcessExpert.Templatization.TemplateType" /> of the instance.
        /// </summary>
        /// <value>The type of this instance (defaults to <see cref="JaldeMex.ProcessExpert.Templatization.TemplateType.Equipment" />).</value>
        public override JaldeMex.ProcessExpert.Templatization.TemplateType Type
        {
            // Always reports the Equipment template type.
            get { return JaldeMex.ProcessExpert.Templatization.TemplateType.Equipment; }
        }
        #endregion properties

        #region methods

        /// <summary>
        /// Gets all supported template types.
        /// </summary>
        /// <returns>A list of full names of all supported templates</returns>
        public override List<string> GetSupportedTypes()
        {
            // Starts from the base list and extends it, so the types the base allows stay
            // supported.
            List<string> supportedTypes = base.GetSupportedTypes();
            supportedTypes.Add(typeof(Advanced).FullName);
            supportedTypes.Add(typeof(Digital).FullName);
            supportedTypes.Add(typeof(Message).FullName);
            supportedTypes.Add(typeof(Trend).FullName);
            supportedTypes.Add(typeof(Variable).FullName);

            // These Vjc-specific block types follow the general ones.
            supportedTypes.Add(typeof(TimeStampedDigitalAlarm).FullName);
            supportedTypes.Add(typeof(LocalVariable).FullName);
            supportedTypes.Add(typeof(Equipment).FullName);
            supportedTypes.Add(typeof(CalculatedVariable).FullName);
            supportedTypes.Add(typeof(EquipmentParameter).FullName);
            supportedTypes.Add(typeof(EquipmentGroupofMessages).FullName);
            supportedTypes.Add(typeof(VariableDisk).FullName);

            return supportedTypes;
        }

        /// <summary>
        /// Gets all supported types with limit.
        /// </summary>
        /// <returns>list of templates and their max count</returns>
        public override List<JaldeMex.ProcessExpert.Templatization.ObjectLimit> GetSupportedTypesLimit()
        {
            // A data template may hold at most one Equipment child. No limit is given for the
            // other types.
            return new List<JaldeMex.ProcessExpert.Templatization.ObjectLimit> { new JaldeMex.ProcessExpert.Templatization.ObjectLimit { Template = typeof(Equipment).FullName, Count = 1 } };
        }

        #endregion methods
    }
}
