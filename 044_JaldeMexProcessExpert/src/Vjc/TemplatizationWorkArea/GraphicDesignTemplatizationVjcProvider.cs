using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    /// <summary>
    /// Provides resources and icons for Neo in library window.
    /// Provides graphic design of templates and facets.
    /// </summary>
    public class GraphicDesignTemplatizationVjcProvider : IGraphicDesignFactoryExtension
    {
        /// <summary>
        /// Category Key.
        /// </summary>
        public const string VjcCategoryKey = "TwsPieceVjcDesign";
        
        /// <summary>
        /// The dictionary GraphicDesign.
        /// </summary>
        private readonly Dictionary<Type, GraphicDesign> graphicDesigns;

        /// <summary>
        /// Gets the graphic design factory extension meta object.
        /// </summary>
        /// <value>
        /// The Neo in library window's meta object.
        /// </value>
        public IMetaExtension Metadata
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphicDesignTemplatizationVjcProvider"/> class.
        /// </summary>
        public GraphicDesignTemplatizationVjcProvider()
        {
            // The keys are exact types and a duplicate key would throw at construction. Genie and
            // GenieElement intentionally share the same icon key, and a subclass of a listed type
            // is not matched.
            this.graphicDesigns = new Dictionary<Type, GraphicDesign>
            {
                { typeof(ClientEvent), GetDesign<ClientEvent>("TwsVjcClientEventDesign",
                                                              VjcTemplatizationTexts.ClientEvent) },
                { typeof(ServerEvent), GetDesign<ServerEvent>("TwsVjcServerEventDesign",
                                                              VjcTemplatizationTexts.ServerEvent) },
                { typeof(Genie), GetDesign<Genie>("TwsVjcGenieDesign",
                                                  VjcTemplatizationTexts.Genie) },
                { typeof(Templatization.Data), GetDesign<Templatization.Data>("TwsVjcDataDesign",
                                                VjcTemplatizationTexts.Data) },
                { typeof(Event), GetDesign<Event>("TwsVjcEventDesign",
                                                  VjcTemplatizationTexts.Event) },
                { typeof(Advanced), GetDesign<Advanced>("TwsVjcAdvancedAlarmDesign",
                                                        VjcTemplatizationTexts.AdvancedAlarm) },
                { typeof(Digital), GetDesign<Digital>("TwsVjcDigitalAlarmDesign",
                                                      VjcTemplatizationTexts.DigitalAlarm) },
                { typeof(TimeStampedDigitalAlarm), GetDesign<TimeStampedDigitalAlarm>("TwsVjcTimeStampedDigitalAlarmDesign",
                                                                                      VjcTemplatizationTexts.TimeStampedDigitalAlarm) },
                { typeof(Message), GetDesign<Message>("TwsVjcMessageDesign",
                                                      VjcTemplatizationTexts.Message) },
                { typeof(Trend), GetDesign<Trend>("TwsVjcTrendTagDesign",
                                                  VjcTemplatizationTexts.TrendTag) },
                { typeof(Variable), GetDesign<Variable>("TwsVjcVariableTagDesign",
                                                        VjcTemplatizationTexts.VariableTag) },
                { typeof(Equipment), GetDesign<Equipment>("TwsVjcEquipmentDesign",
                                                        VjcTemplatizationTexts.Equipment) },
                { typeof(CalculatedVariable), GetDesign<CalculatedVariable>("TwsVjcCalcVariableTagDesign",
                                                        VjcTemplatizationTexts.CalculatedVariable) },
                { typeof(LocalVariable), GetDesign<LocalVariable>("TwsVjcLocalVariableTagDesign",
                                                        VjcTemplatizationTexts.LocalVariableTag) },
                { typeof(Report), GetDesign<Report>("TwsVjcReportDesign", 
                                                        VjcTemplatizationTexts.Report) },
                { typeof(GenieElement), GetDesign<GenieElement>("TwsVjcGenieDesign", 
                                                        VjcTemplatizationTexts.GenieElement) },
                { typeof(EquipmentParameter), GetDesign<EquipmentParameter>("TwsVjcEquipmentParameter",
                                                        VjcTemplatizationTexts.EquipmentParameter) },
                { typeof(EquipmentGroupofMessages), GetDesign<EquipmentGroupofMessages>("TwsVjcEquipmentParameterGroup",
                                                        VjcTemplatizationTexts.EquipmentParameterGroup) },
                { typeof(VariableDisk), GetDesign<VariableDisk>("TwsVjcDiskVariableTagDesign", 
                                                        VjcTemplatizationTexts.DiskVariableTag) },
            };

        }

        /// <summary>
        /// Resources function is used to define Templatization's resources.
        /// </summary>
        /// <returns>needed resource dictionary.</returns>
        public System.Windows.ResourceDictionary Resources()
        {
            // Both dictionaries are merged by the provider, so both files must be present in this
            // assembly.
            string[] resources = 
            { 
                @"\Resources\Base\VjcTemplatizationResources.xaml", 
                @"\Resources\Views\Domain\Domain.Tools.xaml"
            };

             return new DefaultResourceProvider(
                GetType().Assembly,
                resources).Resources();
        }

        #region IGraphicDesignFactoryExtension Members

        /// <summary>
        /// Determines whether this instance [can provide graphic design] the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can provide graphic design] the specified type; otherwise, <c>false</c>.
        /// </returns>
        public bool CanProvideGraphicDesign(Type type, object sender, params object[] args)
        {
            // This is an exact type match, so callers must check it before calling
            // GetGraphicDesign.
            return this.graphicDesigns.ContainsKey(type);
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The arguments.</param>
        /// <returns>Indicated GraphicDesign.</returns>
        public GraphicDesign GetGraphicDesign(Type type, object sender, params object[] args)
        {
            // Throws KeyNotFoundException for any type that CanProvideGraphicDesign rejects.
            return this.graphicDesigns[type];
        }
        #endregion

        /// <summary>
        /// Gets the design.
        /// </summary>
        /// <typeparam name="T">Generic type.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="name">The name.</param>
        /// <returns>Indicated GraphicDesign.</returns>
        private static GraphicDesign GetDesign<T>(string key, string name) where T : Entity
        {
            // Every design goes in the same category with order 1, so all these items are grouped
            // together in the library.
            return new GraphicDesign(typeof(T), typeof(T), key)
            {
                Name = name,
                Attributes =
                {
                    { "Category", VjcTemplatizationTexts.Vjc },
                    { "CategoryOrder", 1 },
                    { "CategoryResourceKey", VjcCategoryKey },
                    { "Participant", VjcTemplatizationTexts.Vjc }
                }
            };
        }
    }
}
