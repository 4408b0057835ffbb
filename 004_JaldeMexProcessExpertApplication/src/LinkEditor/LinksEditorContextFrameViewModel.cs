/*
 * Frame view model for the link editor of one ApplicationInstance. LoadEdges builds an
 * EdgeViewModel for each interface link of the instance, resolving both ends to interface view
 * models, and then listens for changes to that link collection. UpdateTitleBarText composes the
 * title and tooltip from the instance's identifier.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using System;
    using Resources;
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Collections;
    using JaldeMex.ProcessExpert.Instantiation;

    public class LinksEditorContextFrameViewModel : FrameViewModel
    {
        #region Constructor

        public LinksEditorContextFrameViewModel(ApplicationInstance instance, IViewFrame parentFrame)
            : base(instance, parentFrame)
        {
        }

        #endregion Constructor

        #region Protected Methods

        protected override void LoadEdges()
        {
            // Links is a load-once guard: after the first call, later calls do nothing, so the
            // CollectionChanged handler is attached only once.
            if (Links == null)
            {
                Links = new ObservableCollection<EdgeViewModel>();

                // TargetModel is cast directly to ApplicationInstance, which matches the instance
                // type the constructor requires.
                foreach (InterfaceLink interfacelink in ((ApplicationInstance)TargetModel).InterfaceLinks)
                {
                    InterfaceViewModel sourceInterfaceViewModel = this.GetInterfaceViewModel(interfacelink.SourceInterface);
                    InterfaceViewModel destinationInterfaceViewModel = this.GetInterfaceViewModel(interfacelink.DestinationInterface);

                    var edgeViewModel = new EdgeViewModel(Owner, interfacelink, sourceInterfaceViewModel, destinationInterfaceViewModel);
                    // edges is checked with Contains before adding, so an edge already present is
                    // not listed twice there; Links still receives every edge created in this
                    // loop.
                    if (!edges.Contains(edgeViewModel))
                    {
                        edges.Add(edgeViewModel);
                    }

                    Links.Add(edgeViewModel);
                }

                //Attach handler.
                ((ApplicationInstance)TargetModel).InterfaceLinks.CollectionChanged += LinksCollectionChanged;
            }
        }

        protected override void UpdateTitleBarText()
        {
            ApplicationInstance applicationInstance = (ApplicationInstance)TargetModel;
            var instanceIdentifier = applicationInstance.Identifier;

            // Example: with EntityIdentifier "E", domain "D", identifier "X" and link-editor
            // resource text "T", the result is E : D 'X' T, formatted under the current UI
            // culture.
            DomainIdentifier = string.Format(System.Globalization.CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}", EntityIdentifier, Owner.Domain, instanceIdentifier, ApplicationTextResources.LinkEditor);

            UpdateTitleBarToolTip(applicationInstance);
        }
        #endregion Protected Methods
    }
}
