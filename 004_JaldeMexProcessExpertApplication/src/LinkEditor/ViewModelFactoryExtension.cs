/*
 * Builds view models for the link editor from model objects, choosing the class from the model's
 * runtime type together with the UI context string and the extra construction info passed in.
 * CreateViewModel tests the model against a fixed order of cases and returns on the first one that
 * matches. It returns null when a case matches but its context or info is missing or of another
 * type. Ports are chosen by side ("LeftPort" or "RightPort") and by role, and links reuse the
 * interface view models already held by the frame's view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        /// IsSupported checks these exact types, so a subclass of one of them is not counted as
        /// supported.
        /// </summary>
        private readonly HashSet<Type> knownTypes = new HashSet<Type>() {
            typeof (InstanceInterface),
            typeof (ApplicationInstance),
            typeof (InstanceStruct),
            typeof(InterfaceLink),
            typeof (ApplicationFolder),
            typeof (ApplicationRoot),
        };
        /// <summary>
        /// Role In or Out picks the port class, and any other role returns null; the orientation
        /// flag is true only for OrientationType.Left.
        /// </summary>
        private static PortViewModel GetLeftPort(IViewFrame frame, InstanceInterface model, OrientationType orientationType, InterfaceViewModel parentViewModel, RoleType roleType)
        {
            PortViewModel retVal = null;
            bool isLeftOrientation = orientationType == OrientationType.Left;
            switch (roleType)
            {
                case RoleType.In:
                    retVal = new LeftInPortViewModel(frame, model, isLeftOrientation, parentViewModel);
                    break;
                case RoleType.Out:
                    retVal = new LeftOutPortViewModel(frame, model, isLeftOrientation, parentViewModel);
                    break;
            }

            return retVal;
        }
        /// <summary>
        /// For example, role Out with OrientationType.Left gives a RightOutPortViewModel whose
        /// orientation flag is false.
        /// </summary>
        private static PortViewModel GetRightPort(IViewFrame frame, InstanceInterface model, OrientationType orientationType, InterfaceViewModel parentViewModel, RoleType roleType)
        {
            PortViewModel retVal = null;
            bool isRightOrientation = orientationType == OrientationType.Right;
            switch (roleType)
            {
                case RoleType.In:
                    retVal = new RightInPortViewModel(frame, model, isRightOrientation, parentViewModel);
                    break;
                case RoleType.Out:
                    retVal = new RightOutPortViewModel(frame, model, isRightOrientation, parentViewModel);
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Returns null when stateInfo is not a GroupPortViewModelExtraInfo or when the context
        /// string is neither "LeftPort" nor "RightPort".
        /// </summary>
        private static GroupPortViewModel GetGroupPortViewModel(object uicontext, IExtraConstructionStateInfo stateInfo, InstanceStruct element, IViewFrame view)
        {
            GroupPortViewModelExtraInfo groupPortExtraInfo = stateInfo as GroupPortViewModelExtraInfo;
            switch (uicontext.ToString())
            {
                case "LeftPort":
                    if (groupPortExtraInfo != null)
                    {
                        return new GroupLeftPortViewModel(view, element, groupPortExtraInfo.ParentViewModel);
                    }
                    break;
                case "RightPort":
                    if (groupPortExtraInfo != null)
                    {
                        return new GroupRightPortViewModel(view, element, groupPortExtraInfo.ParentViewModel);
                    }
                    break;
            }

            return null;
        }
        public override object CreateViewModel(object model, IViewFrame view, object uiContext, IExtraConstructionStateInfo stateInfo)
        {
            ApplicationInstance app = model as ApplicationInstance;
            // An ApplicationInstance that comes without InstanceViewModelExtraInfo does not stop
            // here; it goes on to the later checks.
            if (app != null)
            {
                InstanceViewModelExtraInfo instanceExtraInfo = stateInfo as InstanceViewModelExtraInfo;

                if (instanceExtraInfo != null)
                {
                    return new InstanceViewModel(view, app, instanceExtraInfo.IsCenterNode, instanceExtraInfo.Position);
                }
            }

            LazyItemWithSystemViewModelContext modelBrowserContext = uiContext as LazyItemWithSystemViewModelContext;
            if (modelBrowserContext != null)
            {
                if (model is Instance || model is Folder)
                {
                    return CreateItemViewModel(model, modelBrowserContext);
                }
            }

            // Any InstanceBrowserLazyItemConstructionInfo sends the model to the browser, whatever
            // its type, as long as the earlier cases did not match.
            InstanceBrowserLazyItemConstructionInfo browserInfo = stateInfo as InstanceBrowserLazyItemConstructionInfo;
            if (browserInfo != null) return BrowserViewModel.CreateLazyViewModel(model, browserInfo);


            InstanceStruct element = model as InstanceStruct;
            if (element != null)
            {
                // Any non-null context is sent to the group-port path, so an unknown context
                // string yields null and not an ElementViewModel.
                if (uiContext != null)
                {
                    return GetGroupPortViewModel(uiContext, stateInfo, element, view);
                }
                return new ElementViewModel(view, element);
            }

            InstanceInterface instInterface = model as InstanceInterface;
            if (instInterface != null)
            {
                PortViewModelExtraInfo portExtraInfo = stateInfo as PortViewModelExtraInfo;
                // Trace: model InstanceInterface, context "RightPort", and PortViewModelExtraInfo
                // with Left orientation and role Out give a RightOutPortViewModel with its flag
                // false.
                if (uiContext != null)
                {
                    switch (uiContext.ToString())
                    {
                        case "LeftPort":
                            if (portExtraInfo != null)
                            {
                                return GetLeftPort(view, instInterface,
                                    portExtraInfo.OrientationType,
                                    portExtraInfo.ParentViewModel, portExtraInfo.RoleType);
                            }
                            break;
                        case "RightPort":
                            if (portExtraInfo != null)
                            {
                                return GetRightPort(view, instInterface,
                                    portExtraInfo.OrientationType,
                                    portExtraInfo.ParentViewModel,
                                    portExtraInfo.RoleType);
                            }
                            break;
                    }
                }

                // Reached when the context is null, is another string, or has no
                // PortViewModelExtraInfo.
                return new InterfaceViewModel(view, instInterface);
            }

            InterfaceLink link = model as InterfaceLink;
            if (link != null)
            {
                var edgeExtraInfo = stateInfo as EdgeViewModelExtraInfo;
                // A link without EdgeViewModelExtraInfo gets no view model, and the method returns
                // null.
                if (edgeExtraInfo != null)
                {
                    return LinkViewModel(view, edgeExtraInfo, link);
                }

            }
            // Reached by every unmatched type and by any ApplicationInstance that lacks both
            // instance info and a browser context.
            return null;
        }

        private static object CreateItemViewModel(object model, LazyItemWithSystemViewModelContext viewModelContext)
        {
            // Only an ApplicationRoot is flagged as the root; every other Instance or Folder gets
            // false.
            bool isRoot = model is ApplicationRoot;
            return new ItemViewModel(isRoot, viewModelContext);
        }

        private static object LinkViewModel(IViewFrame view, EdgeViewModelExtraInfo edgeExtraInfo, InterfaceLink link)
        {
            // The source and target view models are looked up through the frame's view model and
            // not created here, so the edge is tied to the interface view models already held
            // there.
            InterfaceViewModel source = edgeExtraInfo.FrameViewModel.GetInterfaceViewModel(link.SourceInterface);
            InterfaceViewModel target = edgeExtraInfo.FrameViewModel.GetInterfaceViewModel(link.DestinationInterface);
            return new EdgeViewModel(view, link, source, target);
        }

        public override bool HasKnownBase(Type modelObjType)
        {
            // Always false, so support for a type is decided only by the exact match in
            // IsSupported.
            return false;
        }

        public override bool IsSupported(Type modelObjType)
        {
            return knownTypes.Contains(modelObjType);
        }
    }
}
