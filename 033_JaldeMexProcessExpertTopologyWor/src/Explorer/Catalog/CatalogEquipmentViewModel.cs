/*
 * Represents one equipment entry of a catalog in a checkable tree. It holds the entry's original
 * XML, the raw dependency identifiers, and separate lists of IP, name, action and template
 * conflicts. Assigning Type or Class selects a GraphicDesign key from that value. The chosen
 * Conflict resolution drives renaming. Rename with an empty name sends a
 * GenerateEquipmentIdentifier command, and the callback OnGenerateEquipmentIdentifier stores the
 * returned name. Any other choice clears the name. ToCatalogElement writes the resolution back as
 * a Conflict attribute on OriginalXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Commands.ExportImport;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogEquipmentViewModel : CatalogHierarchyViewModel
    {
        private bool isEquipmentChecked;
        private string type;
        private string classType;
        private string fullPath;
        private string rename;

        /// <summary>
        /// Starts with the generic equipment key. SetGraphicDesign replaces it whenever Type or
        /// Class is assigned.
        /// </summary>
        private GraphicDesign equipmentDesing = new GraphicDesign(typeof(CatalogEquipmentViewModel), typeof(CatalogEquipmentViewModel), "TwsEquipment");
        /// <summary>
        /// Identifiers collected through AddDependency. Dependencies, below, holds view models in a
        /// separate list.
        /// </summary>
        private readonly List<string> parsedDependencies = new List<string>();
        private readonly List<CatalogEquipmentViewModel> dependencies = new List<CatalogEquipmentViewModel>();
        private readonly List<CatalogItemIpConflict> ipConflicts = new List<CatalogItemIpConflict>();
        private readonly List<CatalogItemInvalidName> invalidNames = new List<CatalogItemInvalidName>();
        private readonly List<CatalogItemInvalidName> invalidActions = new List<CatalogItemInvalidName>();
        private readonly List<CatalogItemTemplateConflict> templateConflicts = new List<CatalogItemTemplateConflict>();

        public string Signature { get; set; }

        public XElement OriginalXml { get; set; }

        public List<string> ParsedDependencies
        {
            get { return this.parsedDependencies; }
        }

        public override List<CatalogEquipmentViewModel> Dependencies
        {
            get { return this.dependencies; }
        }

        public override List<CatalogItemTemplateConflict> TemplateConflicts
        {
            get
            {
                return this.templateConflicts;
            }
        }

        public override bool HasTemplateConflicts
        {
            get
            {
                // Each Has… property is Any() over its matching list, so it becomes true as soon
                // as one entry is added. The lists are exposed by reference, so callers fill them
                // directly.
                return this.TemplateConflicts.Any();
            }
        }

        public override List<CatalogItemIpConflict> IpConflicts
        {
            get { return this.ipConflicts; }
        }

        public override bool HasIpConflicts
        {
            get
            {
                return this.IpConflicts.Any();
            }
        }

        public override List<CatalogItemInvalidName> InvalidNames
        {
            get { return this.invalidNames; }
        }

        public override bool HasInvalidNames
        {
            get
            {
                return this.InvalidNames.Any();
            }
        }
        public override List<CatalogItemInvalidName> InvalidActions
        {
            get { return this.invalidActions; }
        }

        public override bool HasInvalidActions
        {
            get
            {
                return this.InvalidActions.Any();
            }
        }

        public override List<CatalogEquipmentViewModel> LinkedItems
        {
            get
            {
                // Asks the owning catalog for the items linked to this one and keeps only those
                // whose IsChecked is exactly true, dropping unchecked and indeterminate (null)
                // ones. A new list is built on every read.
                return this.CatalogViewModel.GetLinkedItems(this).Where(d => d.IsChecked == true).ToList();
            }
        }

        public override bool HasDependenciesUnchecked
        {
            // Always false for equipment entries.
            get { return false; }
        }

        public override bool? IsChecked
        {
            get
            {
                return base.IsChecked;
            }

            set
            {
                base.IsChecked = value;
                // After the base class stores the new state, each checked linked item raises a
                // HasDependenciesUnchecked notification so its view re-reads the value.
                this.LinkedItems.ForEach(i =>
                {
                    i.RaiseViewModelPropertyChanged(() => this.HasDependenciesUnchecked);
                });
            }
        }

        public override string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
                // Type and Class both feed SetGraphicDesign, so whichever is assigned last decides
                // the design. Neither setter raises a notification for its own property.
                SetGraphicDesign(type);
            }
        }

        public string Class
        {
            get
            {
                return this.classType;
            }

            set
            {
                this.classType = value;
                SetGraphicDesign(classType);
            }
        }

        public List<CatalogEquipmentViewModel> Owners { get; private set; }

        public override string Rename
        {
            get { return rename; }
            set
            {
                rename = value;
                RaiseViewModelPropertyChanged(() => Rename);
            }
        }

        public sealed override CatalogItemConflict Conflict
        {
            get
            {
                return base.Conflict;
            }
            set
            {
                base.Conflict = value;
                // Choosing Rename while Rename is null or empty sends a
                // GenerateEquipmentIdentifier command built from the shown name and the type, and
                // its callback fills Rename. A rename that already has text is kept.
                if (value == CatalogItemConflict.Rename && string.IsNullOrEmpty(Rename))
                {
                    this.CatalogViewModel.Context.Execute(new GenerateEquipmentIdentifier
                    {
                        Identifier = this.NameToShow,
                        Type = this.Type
                    }, OnGenerateEquipmentIdentifier);
                }

                // Any resolution other than Rename wipes the rename text. Switching to Override
                // and back to Rename therefore requests a fresh identifier.
                if (value != CatalogItemConflict.Rename)
                {
                    this.Rename = string.Empty;
                }
            }
        }

        private void OnGenerateEquipmentIdentifier(ClientEssentials.UIFramework.CommandInvocation invocation, object[] arg2)
        {
            // A failed result, or a result that is not a ResultObject<string>, leaves Rename
            // unchanged.
            if (invocation.Result.IsSuccess)
            {
                var result = invocation.Result as ResultObject<string>;
                if (result != null)
                {
                    this.Rename = result.Result;
                }
            }
        }

        public override GraphicDesign GraphicDesign
        {
            get
            {
                return equipmentDesing;
            }

            set
            {
                this.equipmentDesing = value;
                this.RaiseViewModelPropertyChanged(() => GraphicDesign);
            }
        }

        public override string FullPath
        {
            get
            {
                return fullPath;
            }

            set
            {
                fullPath = value;
                RaiseViewModelPropertyChanged(() => FullPath);
            }
        }

        public override string StateMessage
        {
            get
            {
                return string.Empty;
            }
        }

        public CatalogEquipmentViewModel(CatalogViewModel catalogViewModel)
            : base(catalogViewModel)
        {
            Owners = new List<CatalogEquipmentViewModel>();
            // Runs the Conflict setter. Override is not Rename, so this also sets Rename to the
            // empty string.
            Conflict = CatalogItemConflict.Override;
        }

        private void SetGraphicDesign(string type)
        {
            string key;
            // Uses exact, case-sensitive matching. For example, "Controller" maps to
            // TwsController, while any value not listed, including null, falls back to
            // TwsEquipment.
            switch (type)
            {
                case "Ethernet Network":
                    key = "TwsNetworkDesign";
                    break;
                case "Station Node":
                    key = "TwsStationNode";
                    break;
                case "Modbus TCP Device-IO":
                    key = "TwsCompositeAppDesign";
                    break;
                case "M580SafetyController":
                    key = "TwsSafetyController";
                    break;
                case "Controller":
                    key = "TwsController";
                    break;
                default:
                    key = "TwsEquipment";
                    break;
            }

            // A new design object is created on every call, and the GraphicDesign setter raises
            // PropertyChanged even when the key is unchanged.
            GraphicDesign = new GraphicDesign(typeof(CatalogEquipmentViewModel),
                typeof(CatalogEquipmentViewModel), key);
        }

        internal override void CheckByLogic(bool value)
        {
            // Repeating the current value returns early, so neither the outer hierarchy update nor
            // the IsChecked notification runs.
            if (isEquipmentChecked == value)
            {
                return;
            }

            this.isEquipmentChecked = value;

            // Update outer view model.
            this.UpdateOuterHierarchy();

            this.RaiseViewModelPropertyChanged(() => IsChecked);
        }

        public override XElement ToCatalogElement()
        {
            // Modifies OriginalXml itself, so the attribute change stays on that element, and the
            // same instance is returned.
            XElement catalogElement = OriginalXml;
            // Skip takes priority over Status: the attribute becomes "Skip" whatever the status
            // is.
            if (this.Conflict == CatalogItemConflict.Skip)
            {
                catalogElement.SetAttributeValue("Conflict", CatalogItemConflict.Skip.ToString());
                return catalogElement;
            }

            // For example, Status Exist with Conflict Override writes "Exist", and with any other
            // resolution it writes the rename text. For Resolve or Type, Rename writes the rename
            // text and Override writes "Override". Ok sets the attribute to empty. Other statuses
            // leave the element's existing attribute untouched.
            switch (Status)
            {
                case CatalogItemStatus.Ok:
                    catalogElement.SetAttributeValue("Conflict", string.Empty);
                    break;
                case CatalogItemStatus.Exist:
                    catalogElement.SetAttributeValue("Conflict", Conflict == CatalogItemConflict.Override ? CatalogItemStatus.Exist.ToString() : this.rename);
                    break;
                case CatalogItemStatus.Resolve:
                case CatalogItemStatus.Type:
                    catalogElement.SetAttributeValue("Conflict", Conflict == CatalogItemConflict.Rename ? this.rename : Conflict.ToString());
                    break;
                default:
                    break;
            }

            return catalogElement;
        }

        internal void AddDependency(string dependencyId)
        {
            // Duplicates are not filtered, so each call appends.
            parsedDependencies.Add(dependencyId);
        }
    }
}
