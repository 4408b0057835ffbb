/*
 * Maps templatization types, and optionally a live instance of them, to WPF graphic designs that
 * the UI framework's graphic design factory draws from the resource dictionary this class loads.
 * CanProvideGraphicDesign filters the types that reach GetGraphicDesign. GetGraphicDesign picks a
 * family by base class and hands the type and sender to a private resolver. Each resolver picks a
 * resource key and display name, then GetDesign adds category attributes. Resolvers return null
 * for types they do not recognise, and GetGraphicDesign then falls back to a generic design. No
 * state is kept between calls, and every method except Resources is static.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using UIFramework = JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using Facets = JaldeMex.ProcessExpert.Templatization.Facets;
using Composites = JaldeMex.ProcessExpert.Templatization.Composites;
using Functions = JaldeMex.ProcessExpert.Templatization.Functions;
using Transformations = JaldeMex.ProcessExpert.Templatization.Transformations;
using Constituents = JaldeMex.ProcessExpert.Templatization.Constituents;
using Strings = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    #region IGraphicDesignFactoryExtension
    /// <summary>
    /// IGraphicDesignFactoryExtension implementation to provide Graphic Design
    /// to Multitin Graphic Design Factory
    /// </summary>
    public class GraphicDesignTemplatizationPlatformProvider : IGraphicDesignFactoryExtension
    {
        #region Implementation of IClientExtension
        /// <summary>
        /// Extension Metadata
        /// </summary>
        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Resources used by the graphic designs of this provider
        /// </summary>
        /// <returns></returns>
        public ResourceDictionary Resources()
        {
            // Builds a new DefaultResourceProvider on each call, pointing at the Entities.xaml
            // resource inside this assembly. The design keys chosen further down, such as
            // "TwsFolder" or "TwsIconParameter", are looked up among these resources.
            return new DefaultResourceProvider(
                this.GetType().Assembly,
                new[] { @"\Resources\Base\Entities.xaml" })
                .Resources();
        }
        #endregion

        #region Implementation of IGraphicDesignFactoryExtension

        /// <summary>
        /// It can provide graphic design for templatization types
        /// </summary>
        public bool CanProvideGraphicDesign(Type type, object sender, params object[] args)
        {
            // IsSubclassOf is strict, so the base classes themselves are refused:
            // typeof(BaseTemplate) gives false, while any class derived from it gives true.
            return type.IsSubclassOf(typeof(BaseTemplate)) ||
                   type.IsSubclassOf(typeof(Element)) ||
                   type.IsSubclassOf(typeof(Member)) ||
                   type.IsSubclassOf(typeof(Node));
        }

        /// <summary>
        /// Provides graphics design fo templatization elements
        /// </summary>
        /// <param name="type">Type to apply graphic design to</param>
        /// <param name="sender">Instance of type that requires graphic design</param>
        /// <param name="args">Additional arguments</param>
        /// <returns>Graphic design</returns>
        public UIFramework.Design.GraphicDesign GetGraphicDesign(Type type, object sender, params object[] args)
        {
            // Cases for Basic Classes: Interface, Facet, Composite
            if (type.IsSubclassOf(typeof(BaseTemplate)))
            {
                // A null from the resolver means the type is none of Interface, Facet or
                // Composite, so a generic entity design is used instead.
                return GetBaseTemplateGraphicDesing(type, sender) ?? GetDefaultDesign(type);
            }

            // Cases for Element Classes
            if (type.IsSubclassOf(typeof(Element)))
            {
                return GetElementGraphicDesing(type, sender) ?? GetDefaultDesign(type);
            }

            // Cases for Members Classes
            if (type.IsSubclassOf(typeof(Member)))
            {
                // Members are resolved from the type alone, and the sender is not passed on.
                return GetMemberGraphicDesing(type) ?? GetDefaultDesign(type);
            }

            //Case for TemplateContainer.Group
            if (type.IsSubclassOf(typeof(Group)))
            {
                // GetGroupGraphicDesing always builds a design, so no default fallback is needed
                // here.
                return GetGroupGraphicDesing(type);
            }

            // Cases for Reference
            if (type.IsSubclassOf(typeof(Reference)) && sender != null)
            {
                // The sender must be a Reference: the cast throws for any other object. The design
                // mirrors the referenced target, and no default is applied, so a target that is
                // not an Interface, Facet or Composite yields null.
                return GetReferenceGraphicDesing((Reference)sender);
            }

            // In case type is not included in the provider,
            // an default generic graphic design is returned.
            return GetDefaultDesign(type);
        }

        #region private methods
        /// <summary>
        /// Obtiene el grafico correspondiente para los
        /// tipos Interface, Facet y Composite 
        /// </summary>
        /// <param name="type">Tipo orinal</param>
        /// <param name="sender">Instancia del tipo</param>
        /// <returns>El grafico para el tipo</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        private static UIFramework.Design.GraphicDesign GetBaseTemplateGraphicDesing(Type type, object sender)
        {
            // Interfaces share one designed type and display name. Only the resource key varies,
            // and it depends on the instance's InterfaceType when the sender is an Interface.
            if (type.IsClassOrSubclass(typeof(Interface)))
            {
                // Used when the sender is null or not an Interface, and for any InterfaceType
                // value not listed in the switch below.
                var key = "TwsInterfaceAppDesign";

                var interfaceBin = sender as Interface;
                if (interfaceBin != null)
                {
                    // Communication, Physical and LogicMapping each get their own key. For
                    // example, a Physical interface instance ends up with "TwsInterfacePhyDesign".
                    switch (interfaceBin.Type)
                    {
                        case Core.Enums.InterfaceType.Communication:
                            key = "TwsInterfaceComDesign";
                            break;
                        case Core.Enums.InterfaceType.Physical:
                            key = "TwsInterfacePhyDesign";
                            break;
                        case Core.Enums.InterfaceType.LogicMapping:
                            key = "TwsInterfaceMapDesign";
                            break;
                    }
                }

                // The designed type stays typeof(Interface) even for subclasses, and the design
                // has no Transformations or Functions category.
                return GetDesign(type, typeof(Interface),
                    key, Strings.InterfaceModel, DefaultGraphicCategory.None);
            }

            // Facets default to the generic facet key, the Facet base as designed type, and the
            // CLR type name as display name. The five known facet types below replace all three.
            if (type.IsClassOrSubclass(typeof(Facet)))
            {
                var key = "TwsFacetAppDesign";
                var typeDesigned = typeof(Facet);
                var name = type.Name;

                // The known facet types are matched by exact type equality, so a class derived
                // from Facets.DeviceIO falls to the final else branch instead.
                if (type == typeof(Facets.DeviceIO))
                {
                    key = "TwsDeviceIoDesign";
                    typeDesigned = type;
                    name = Strings.DeviceIO;
                }
                else if (type == typeof(Facets.Generic))
                {
                    key = "TwsGenericFacetDesign";
                    typeDesigned = type;
                    name = Strings.Generic;
                }
                else if (type == typeof(Facets.Network))
                {
                    key = "TwsNetworkDesign";
                    typeDesigned = type;
                    name = Strings.Network;
                }
                else if (type == typeof(Facets.NetworkDevice))
                {
                    key = "TwsNetworkDeviceDesign";
                    typeDesigned = type;
                    name = Strings.NetworkDevice;
                }
                else if (type == typeof(Facets.StationNode))
                {
                    key = "TwsStationNodeDesign";
                    typeDesigned = type;
                    name = Strings.StationNode;
                }
                else
                {
                    // Only for facet types not listed above does the instance matter. A sender
                    // whose Type is TemplateType.Facet gets the "TwsFacetTopDesign" key, and any
                    // other sender keeps "TwsFacetAppDesign".
                    var facetBin = sender as Facet;
                    if (facetBin != null && facetBin.Type == TemplateType.Facet)
                    {
                        key = "TwsFacetTopDesign";
                    }
                }

                // typeDesigned is the concrete type only for the five known facets; every other
                // facet is designed as typeof(Facet).
                return GetDesign(type, typeDesigned, key, name, DefaultGraphicCategory.None);
            }
            // All composites use the same "TwsCompositeAppDesign" resource key. Only the designed
            // type and the display name change per known composite.
            if (type.IsClassOrSubclass(typeof(Composite)))
            {
                // This local holds a localized display string and is passed as GetDesign's name
                // argument, not as its resource key.
                var key = Strings.Composite;
                var typeDesigned = typeof(Composite);

                if (type == typeof(Composites.DeviceIO))
                {
                    typeDesigned = type;
                    key = Strings.LxCompositexDeviceIo;
                }

                if (type == typeof(Composites.Generic))
                {
                    typeDesigned = type;
                    key = Strings.LxCompositexGeneric;
                }
                if (type == typeof(Composites.NetworkDevice))
                {
                    typeDesigned = type;
                    key = Strings.LxCompositexNetworkDevice;
                }
                if (type == typeof(Composites.StationNode))
                {
                    typeDesigned = type;
                    key = Strings.LxCompositexStationNode;
                }

                // For example, Composites.Generic gives designed type Composites.Generic, name
                // Strings.LxCompositexGeneric and key "TwsCompositeAppDesign". An unlisted
                // composite gives typeof(Composite) and Strings.Composite.
                return GetDesign(type, typeDesigned,
                    "TwsCompositeAppDesign", key, DefaultGraphicCategory.None);
            }
            // Reached for BaseTemplate subclasses that are not Interface, Facet or Composite, and
            // also for Include or Reference targets of other types.
            return null;
        }

        /// <summary>
        /// Obtiene el grafico correspondiente para los
        /// tipos Operation, Port, Include, Parameter y Constituent 
        /// </summary>
        /// <param name="type">Tipo orinal</param>
        /// <param name="sender">Instancia del tipo</param>
        /// <returns>El grafico para el tipo</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        private static UIFramework.Design.GraphicDesign GetElementGraphicDesing(Type type, object sender)
        {
            // Strict subclass checks mean that Transform and Function themselves skip this branch
            // and continue through the checks below.
            if (type.IsSubclassOf(typeof(Transform)) || type.IsSubclassOf(typeof(Function)))
            {
                return GetOperationGraphicDesing(type);
            }
            // The checks below run in order and the first match returns, so a type that passes
            // several checks gets the design of the earliest one.
            if (type.IsClassOrSubclass(typeof(IncludedPort)))
            {
                // The name stays empty for every included port. The key stays empty unless the
                // sender is an IncludedPort, since the port's role is only available from the
                // instance.
                var name = string.Empty;
                var key = string.Empty;

                var ePortBin = sender as IncludedPort;
                if (ePortBin != null)
                {
                    key = GetIncludePortDesign(ePortBin);
                }

                return GetDesign(type, typeof(IncludedPort), key, name, DefaultGraphicCategory.None);
            }

            // An Include is drawn as the template it includes. Without an Include sender, this
            // block is skipped and the remaining checks still run.
            if (type.IsClassOrSubclass(typeof(Include)))
            {
                var includeBin = sender as Include;
                if (includeBin != null)
                {
                    // Target must be non-null, because its runtime type is read. A target that is
                    // not an Interface, Facet or Composite makes this return null, and
                    // GetGraphicDesign then uses the default design.
                    return GetBaseTemplateGraphicDesing(includeBin.Target.GetType(), includeBin.Target);
                }
            }

            // Parameter, DeferredParameter, DeferredPort, DeferredSelection and InputValue each
            // map to one fixed icon and localized name, and the sender is not used.
            if (type.IsClassOrSubclass(typeof(Parameter)))
            {
                return GetDesign(type, typeof(Parameter), "TwsIconParameter", Strings.Parameter,
                    DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(DeferredParameter)))
            {
                return GetDesign(type, typeof(DeferredParameter), "TwsIconDeferredParameter",
                    Strings.DeferredParameter, DefaultGraphicCategory.None);
            }

            if (type.IsClassOrSubclass(typeof(DeferredPort)))
            {
                return GetDesign(type, typeof(DeferredPort), "TwsIconDeferredPort", Strings.DeferredPort, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(DeferredSelection)))
            {
                return GetDesign(type, typeof(DeferredSelection), "TwsIconDeferredSelection",
                    Strings.DeferredSelection, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(InputValue)))
            {
                return GetDesign(type, typeof(InputValue), "TwsIconInputValue",
                    Strings.InputValue, DefaultGraphicCategory.None);
            }
            // Constituents use the component key and are designed as the Constituent base, except
            // IOScanner, which gets its own key, type and name.
            if (type.IsSubclassOf(typeof(Constituent)))
            {
                var name = type.Name;
                var typeDesigned = typeof(Constituent);
                var key = "TwsComponentDesign";
                var constituentBin = sender as Constituent;
                if (constituentBin != null)
                {
                    // The instance's own Type string replaces the CLR type name as display name
                    // when a Constituent sender is given.
                    name = constituentBin.Type;
                }

                // For IOScanner, the localized name overrides any name taken from the sender.
                if (type == typeof(Constituents.IOScanner))
                {
                    typeDesigned = type;
                    name = Strings.IOScanner;
                    key = "IxTwsxIoScanner";
                    return GetDesign(type, typeDesigned, key, name, DefaultGraphicCategory.None);
                }

                return GetDesign(type, typeDesigned, key, name, DefaultGraphicCategory.None);
            }

            return null;
        }

        /// <summary>
        /// Chooses the port icon from the role: Input gives "IxTwsxPortxFemale", and every other
        /// role gives "IxTwsxPortxMale".
        /// </summary>
        private static string GetIncludePortDesign(IncludedPort sender)
        {
            if (sender.Role == Core.Enums.RoleType.Input)
            {
                return "IxTwsxPortxFemale";
            }
            return "IxTwsxPortxMale";
        }

        /// <summary>
        /// Obtiene el grafico correspondiente para los
        /// tipos Transform y Functions 
        /// </summary>
        /// <param name="type">Tipo orinal</param>
        /// <returns>El grafico para el tipo</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE1000:MaxMethodLines", Justification = "Reviewed. Suppression is OK here.")]
        private static UIFramework.Design.GraphicDesign GetOperationGraphicDesing(Type type)
        {
            // Functions are tested first. Each function type is compared for equality in its own
            // if rather than an else-if chain, so every comparison runs but at most the one for
            // the exact type assigns values.
            if (type.IsSubclassOf(typeof(Function)))
            {
                var key = "TwsIconTransformation";
                // Unlike the Transform branch, an unlisted function is still designed as its own
                // type, with the generic transformation icon and its CLR name.
                var typeDesigned = type;
                var name = type.Name;

                // Each known function replaces the key and the display name. For example,
                // Functions.Sub becomes key "TwsIconFunctionSub" with name Strings.Sub.
                if (type == typeof(Functions.Add))
                {
                    key = "TwsIconFunctionAdd";
                    typeDesigned = type;
                    name = Strings.Add;
                }
                if (type == typeof(Transformations.Concat))
                {
                    key = "TwsIconTransformationConcat-2";
                    typeDesigned = type;
                    name = Strings.Concat;
                }
                if (type == typeof(Functions.MConcat))
                {
                    key = "TwsIconTransformationMConcat";
                    typeDesigned = type;
                    name = Strings.MConcat;
                }
                if (type == typeof(Functions.LocationExtract))
                {
                    key = "TwsIconTransformation";
                    typeDesigned = type;
                    name = "LocationExtract";
                }
                if (type == typeof(Functions.LocationGet))
                {
                    key = "TwsIconTransformation";
                    typeDesigned = type;
                    name = "LocationGet";
                }
                if (type == typeof(Functions.Sub))
                {
                    key = "TwsIconFunctionSub";
                    typeDesigned = type;
                    name = Strings.Sub;
                }
                if (type == typeof(Functions.CrDocument))
                {
                    key = "TwsIconTransformation";
                    typeDesigned = type;
                    name = Strings.CrDocument;
                }

                if (type == typeof(Functions.Url))
                {
                    key = "TwsIconTransformation";
                    typeDesigned = type;
                    name = Strings.Url;
                }
                if (type == typeof(Functions.Not))
                {
                    key = "TwsIconFunctionNot";
                    typeDesigned = type;
                    name = Strings.Not;
                }
                if (type == typeof(Functions.NotEqual))
                {
                    key = "TwsIconFunctionNotEqual";
                    typeDesigned = type;
                    name = Strings.NotEqual;
                }
                if (type == typeof(Functions.Mux))
                {
                    key = "TwsIconFunctionMux";
                    typeDesigned = type;
                    name = Strings.Mux;
                }
                if (type == typeof(Functions.Mul))
                {
                    key = "TwsIconFunctionMult";
                    typeDesigned = type;
                    name = Strings.Mul;
                }
                if (type == typeof(Functions.Min))
                {
                    key = "TwsIconFunctionMid";
                    typeDesigned = type;
                    name = Strings.Min;
                }
                if (type == typeof(Functions.Mid))
                {
                    key = "TwsIconFunctionMid";
                    typeDesigned = type;
                    name = Strings.Mid;
                }
                if (type == typeof(Functions.Left))
                {
                    key = "TwsIconFunctionLeft";
                    typeDesigned = type;
                    name = Strings.Left;
                }
                if (type == typeof(Functions.Right))
                {
                    key = "TwsIconFunctionRight";
                    typeDesigned = type;
                    name = Strings.Right;
                }
                if (type == typeof(Functions.If))
                {
                    key = "TwsIconFunctionIf";
                    typeDesigned = type;
                    name = Strings.If;
                }
                if (type == typeof(Functions.LessThan))
                {
                    key = "TwsIconFunctionLt";
                    typeDesigned = type;
                    name = Strings.LessThan;
                }
                if (type == typeof(Functions.LessThanOrEqual))
                {
                    key = "TwsIconFunctionLtEq";
                    typeDesigned = type;
                    name = Strings.LessThanOrEqual;
                }
                if (type == typeof(Functions.GreaterThanOrEqual))
                {
                    key = "TwsIconFunctionGtEq";
                    typeDesigned = type;
                    name = Strings.GreaterThanOrEqual;
                }
                if (type == typeof(Functions.GreaterThan))
                {
                    key = "TwsIconFunctionGt";
                    typeDesigned = type;
                    name = Strings.GreaterThan;
                }
                if (type == typeof(Functions.FanIn))
                {
                    key = "TwsIconFunctionFanIn";
                    typeDesigned = type;
                    name = Strings.FanIn;
                }
                if (type == typeof(Functions.Equal))
                {
                    key = "TwsIconFunctionEqual";
                    typeDesigned = type;
                    name = Strings.Equal;
                }
                if (type == typeof(Functions.Div))
                {
                    key = "TwsIconFunctionDiv";
                    typeDesigned = type;
                    name = Strings.Div;
                }
                if (type == typeof(Functions.And))
                {
                    key = "TwsIconFunctionAnd";
                    typeDesigned = type;
                    name = Strings.And;
                }
                if (type == typeof(Functions.Xor))
                {
                    key = "TwsIconFunctionXor";
                    typeDesigned = type;
                    name = Strings.Xor;
                }
                if (type == typeof(Functions.Or))
                {
                    key = "TwsIconFunctionOr";
                    typeDesigned = type;
                    name = Strings.Or;
                }

                // The Functions category gives the design the Functions group name and order 20
                // (see GetDesign).
                return GetDesign(type, typeDesigned, key, name, DefaultGraphicCategory.Functions);
            }
            // Transforms default to the generic transformation icon, designed as the Transform
            // base, and named after the CLR type.
            if (type.IsClassOrSubclass(typeof(Transform)))
            {
                var key = "TwsIconTransformation";
                // Only the exact types listed below switch the designed type to the concrete
                // class.
                var typeDesigned = typeof(Transform);
                var name = type.Name;

                if (type == typeof(Transformations.Concat))
                {
                    key = "TwsIconTransformationConcat";
                    typeDesigned = type;
                    name = Strings.Concat;
                }
                // Max, Min and ElemCount change only the designed type and name, and keep the
                // generic "TwsIconTransformation" key.
                if (type == typeof(Transformations.Max))
                {
                    typeDesigned = type;
                    name = Strings.Max;
                }
                if (type == typeof(Transformations.Min))
                {
                    typeDesigned = type;
                    name = Strings.Min;
                }
                if (type == typeof(Transformations.ElemCount))
                {
                    typeDesigned = type;
                    name = Strings.ElemCount;
                }
                if (type == typeof(Transformations.Sum))
                {
                    key = "TwsIconTransformationSum";
                    typeDesigned = type;
                    name = Strings.Sum;
                }
                if (type == typeof(Transformations.List))
                {
                    key = "TwsIconTransformationList";
                    typeDesigned = type;
                    name = Strings.List;
                }
                // For example, Transformations.Sum gives key "TwsIconTransformationSum", designed
                // type Sum and name Strings.Sum, in the Transformations category.
                return GetDesign(type, typeDesigned, key, name, DefaultGraphicCategory.Transformations);
            }

            // Reached only for Element subclasses that pass neither the Function nor the Transform
            // check.
            return null;
        }


        /// <summary>
        /// Maps member kinds to one of two icons, elementary or nested, designed as the matched
        /// base type. The first matching check wins.
        /// </summary>
        private static UIFramework.Design.GraphicDesign GetMemberGraphicDesing(Type type)
        {
            // Property through ExposedElementary get an empty display name. Only Elementary and
            // Nested below carry a localized name.
            if (type.IsClassOrSubclass(typeof(Property)))
            {
                return GetDesign(type, typeof(Property), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(Variable)))
            {
                return GetDesign(type, typeof(Variable), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(Argument)))
            {
                return GetDesign(type, typeof(Argument), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(Selection)))
            {
                return GetDesign(type, typeof(Selection), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }

            if (type.IsClassOrSubclass(typeof(ExposedParameter)))
            {
                return GetDesign(type, typeof(ExposedParameter), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }
            // ExposedPort and ExposedNested use the nested icon; the other exposed kinds use the
            // elementary icon.
            if (type.IsClassOrSubclass(typeof(ExposedPort)))
            {
                return GetDesign(type, typeof(ExposedPort), "TwsIconNested", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(ExposedNested)))
            {
                return GetDesign(type, typeof(ExposedNested), "TwsIconNested", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(ExposedElementary)))
            {
                return GetDesign(type, typeof(ExposedElementary), "TwsIconElementary", string.Empty, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(Elementary)))
            {
                return GetDesign(type, typeof(Elementary), "TwsIconElementary",
                    Strings.Elementary, DefaultGraphicCategory.None);
            }
            if (type.IsClassOrSubclass(typeof(Nested)))
            {
                return GetDesign(type, typeof(Nested), "TwsIconNested",
                    Strings.Nested, DefaultGraphicCategory.None);
            }

            // A null here makes GetGraphicDesign use the default entity design.
            return null;
        }

        private static UIFramework.Design.GraphicDesign GetGroupGraphicDesing(Type type)
        {
            // Built directly rather than through GetDesign, so group designs carry no Category,
            // CategoryOrder or CategoryResourceKey attributes.
            return new UIFramework.Design.GraphicDesign(type, typeof(Group), "TwsFolder")
            {
                Name = type.Name
            };
        }

        /// <summary>
        /// Resolves the design from the target's runtime type and instance, so the target must be
        /// non-null.
        /// </summary>
        private static UIFramework.Design.GraphicDesign GetReferenceGraphicDesing(Reference reference)
        {
            return GetBaseTemplateGraphicDesing(reference.Target.GetType(), reference.Target);
        }

        /// <summary>
        /// Fallback for any type no resolver recognised: it is designed as Data.Entity, uses the
        /// component key, and is named after the CLR type. Like group designs, it carries no
        /// category attributes.
        /// </summary>
        private static UIFramework.Design.GraphicDesign GetDefaultDesign(Type type)
        {
            return new UIFramework.Design.GraphicDesign(type, typeof(Data.Entity), "TwsComponentDesign")
            {
                Name = type.Name
            };
        }

        /// <summary>
        /// Gets graphic desing with general attributes
        /// </summary>
        /// <param name="type">Type of class that have are getting the containers</param>
        /// <param name="typeDesigned">Type to assign design</param>
        /// <param name="key">Graphic desing key</param>
        /// <param name="name">Element name</param>
        /// <param name="group">Element group</param>
        /// <returns>graphic desing with general attributes</returns>
        private static UIFramework.Design.GraphicDesign GetDesign(Type type, Type typeDesigned, string key, string name, DefaultGraphicCategory group)
        {
            // The design gets the requested type, designed type, resource key and display name.
            // The name may be empty, as for members and included ports.
            var design = new UIFramework.Design.GraphicDesign(type, typeDesigned, key)
            {
                Name = name,
            };
            // These three values are the attributes for DefaultGraphicCategory.None, which the
            // switch leaves in place: the platform group name, the platform image key, and
            // int.MinValue as the order.
            var nameGroupElement = Strings.Platform;
            var keyImageGroup = "TwsPlatformDesign";
            var indexGroupElement = int.MinValue;
            switch (group)
            {
                // Transformations and Functions share the order value 20 and the same group image
                // key, and differ only in the localized group name.
                case DefaultGraphicCategory.Transformations:
                   nameGroupElement = Strings.Transformations;
                   indexGroupElement =20;
                   keyImageGroup = "TwsIconTransformation";
                   break;
                case DefaultGraphicCategory.Functions:
                   nameGroupElement = Strings.Functions;
                   indexGroupElement =20;
                   keyImageGroup = "TwsIconTransformation";
                   break;
            }
            // The three attributes are added to every design built here, so a consumer can group
            // and sort designs by Category and CategoryOrder and show the group image named by
            // CategoryResourceKey.
            design.Attributes.Add("Category", nameGroupElement);
            design.Attributes.Add("CategoryOrder", indexGroupElement);
            design.Attributes.Add("CategoryResourceKey", keyImageGroup);
            return design;
        }
        #endregion
        #endregion
    }
    #endregion
}
