namespace JaldeMex.ProcessExpert.Instantiation
{
    /// <summary>
    /// Constants.
    /// </summary>
    public static partial class Constants
    {
        /// <summary>
        /// Represent the unique Name of Template.
        /// </summary>
        public const string TemplateUniqueName = "{0}[{1}]";

        /// <summary>
        /// Represents path separator.
        /// </summary>
        public const string PathSeparator = "\\";

        /// <summary>
        /// Represents root of the folder hierarchy.
        /// </summary>
        public const string Root = "Root";

        /// <summary>
        /// Represents that instance is approved for runtime
        /// </summary>
        public const string Approved = "Approved";

        /// <summary>
        /// Represents dummy description.
        /// </summary>
        public const string DummyDescription = "Dummy Description";

        /// <summary>
        /// Represents identifier.
        /// </summary>
        public const string Identifier = "Identifier";

        /// <summary>
        /// Represents identifier in Lower case.
        /// </summary>
        public const string IdentifierLower = "identifier";

        /// <summary>
        /// Represents $Identifier
        /// </summary>
        public const string DollerIdentifier = "$Identifier";

        /// <summary>
        /// Represents $identifier
        /// </summary>
        public const string DollerIdentifierSmall = "$identifier";

        /// <summary>
        /// Represents Interface Link Label.
        /// </summary>
        public const string InterfaceLinkLabel = "InterfaceLinks";

        /// <summary>
        /// Represents Interfaces Label.
        /// </summary>
        public const string InterfacesLabel = "Interfaces";

        /// <summary>
        /// Represents name.
        /// </summary>
        public const string Name = "Name";

        /// <summary>
        /// Represents Value.
        /// </summary>
        public const string Value = "Value";

        /// <summary>
        /// represents Location.
        /// </summary>
        public const string Location = "Location";

        /// <summary>
        /// Represents location in small case
        /// </summary>
        public const string LocationLower = "location";

        /// <summary>
        /// Represents InstanceName.
        /// </summary>
        public const string InstanceName = "InstanceName";

        /// <summary>
        /// Represents InstanceTemplateIdentifier.
        /// </summary>
        public const string InstanceTemplateIdentifier = "InstanceTemplateIdentifier";

        /// <summary>
        /// Represents InterfacePath.
        /// </summary>
        public const string InterfacePath = "InterfacePath";

        /// <summary>
        /// Represents InterfaceIdentifier.
        /// </summary>
        public const string InterfaceIdentifier = "InterfaceIdentifier";

        /// <summary>
        /// Represents $Location.
        /// </summary>
        public const string LocationDollar = "$Location";

        /// <summary>
        /// Represents $location in small case.
        /// </summary>
        public const string LocationDollarSmall = "$location";

        /// <summary>
        /// Represents Parameter.
        /// </summary>
        public const string Parameter = "Parameter";

        /// <summary>
        /// Represents Parameter label under template.
        /// </summary>
        public const string ParameterLabel = "Parameters";

        /// <summary>
        /// Represents Action.
        /// </summary>
        public const string ActionLabel = "Action";

        /// <summary>
        /// Represents Action Label Non Editable Memebers Tag.
        /// </summary>
        public const string ActionLabelNonEditable = "Action(Non_Editable)";

        /// <summary>
        /// Represents UID
        /// </summary>
        public const string Uid = "UID";

        /// <summary>
        /// Represents $Action.
        /// </summary>
        public const string ActionLabelDollar = ":$Action";

        /// <summary>
        ///  Represents $action.
        /// </summary>
        public const string ActionLabelDollarSmall = ":$action";

        /// <summary>
        /// Represents WithoutLeadingComma.
        /// </summary>
        public const string WithoutLeadingComma = "WithoutLeadingComma";

        /// <summary>
        /// Represents create action.
        /// </summary>
        public const string CreateAction = "Create";

        /// <summary>
        /// Represents delete action.
        /// </summary>
        public const string DeleteAction = "Delete";

        /// <summary>
        /// Represents update action.
        /// </summary>
        public const string UpdateAction = "Update";
        
        /// <summary>
        ///  Represents Alias.
        /// </summary>
        public const string Alias = "Alias";
        
        /// <summary>
        /// Represents Alias in Small.
        /// </summary>
        public const string AliasLower = "alias";

        /// <summary>
        ///  Represents $Alias.
        /// </summary>
        public const string DollerAlias = "$Alias";

        /// <summary>
        /// Represents $alias.
        /// </summary>
        public const string DollerAliasSmall = "$alias";
        
        /// <summary>
        ///  Represents Description.
        /// </summary>
        public const string Description = "Description";

        /// <summary>
        /// Represents Description in lower.
        /// </summary>
        public const string DescriptionLower = "description";

        /// <summary>
        ///  Represents $Description.
        /// </summary>
        public const string DollerDescription = "$Description";
        /// <summary>
        /// Represents $description.
        /// </summary>
        public const string DollerDescriptionSmall = "$description";

        /// <summary>
        /// Represents Path.
        /// </summary>
        public const string Path = "Path";

        /// <summary>
        /// Represents Entity.
        /// </summary>
        public const string Entity = "Entity";

        /// <summary>
        /// Represents Area
        /// </summary>
        public const string Area = "Area";

        /// <summary>
        ///  Represents $Area.
        /// </summary>
        public const string DollerArea = "$Area";

        /// <summary>
        ///  Represents $area.
        /// </summary>
        public const string DollerAreaSmall = "$area";

        /// <summary>
        /// Represents TemplateIdentifierLabel.
        /// </summary>
        public const string TemplateIdentifierLabel = "TemplateIdentifier";

        /// <summary>
        /// Represents TemplateVersionLabel.
        /// </summary>
        public const string TemplateVersionLabel = "TemplateVersion";

        /// <summary>
        /// Represents ParametersLabel.
        /// </summary>
        public const string ParametersLabel = "Parameters";

        /// <summary>
        /// Represents ParametersLabel in lower.
        /// </summary>
        public const string ParametersLabelLower = "parameters";

        /// <summary>
        /// Represents $InstanceName.
        /// </summary>
        public const string DollarInstanceName = "$InstanceName";

        /// <summary>
        /// Represents $instancename.
        /// </summary>
        public const string DollarInstanceNameSmall = "$instancename";
        
        /// <summary>
        /// Represents $instanceidentifier.
        /// </summary>
        public const string DollarInstanceIdentifierSmall = "$instanceidentifier";

        /// <summary>
        /// Represents ElementSelectionsLabel.
        /// </summary>
        public const string ElementSelectionsLabel = "ElementSelections";

        /// <summary>
        /// Represents ElementSelectionsLabel in lower.
        /// </summary>
        public const string ElementSelectionsLabelLower = "elementselections";

        /// <summary>
        /// Represents labels of instances.
        /// </summary>
        public const string InstancesLabel = "Instances";

        /// <summary>
        /// Represents labels of folders.
        /// </summary>
        public const string FoldersLabel = "Folders";

        /// <summary>
        /// Represents full path of element.
        /// </summary>
        public const string FullPath = "FullPath";

        /// <summary>
        /// Represents Source Instance Template Identifier.
        /// </summary>
        public const string SourceInstanceTemplateIdentifierLabel = "SourceInstanceTemplateIdentifier";

        /// <summary>
        /// Represents Doller Source Instance Template Identifier.
        /// </summary>
        public const string SourceInstanceTemplateIdentifierDollarLabel = "$SourceInstanceTemplateIdentifier";

        /// <summary>
        /// Represents Doller Source Instance Template Identifier In lower.
        /// </summary>
        public const string SourceInstanceTemplateIdentifierDollarLabelSmall = "$sourceinstancetemplateidentifier";

        /// <summary>
        /// Represents Destination Instance Template Identifier.
        /// </summary>
        public const string DestinationInstanceTemplateIdentifierLabel = "DestinationInstanceTemplateIdentifier";

        /// <summary>
        /// Represents Doller Destination Instance Template Identifier.
        /// </summary>
        public const string DestinationInstanceTemplateIdentifierDollarLabel = "$DestinationInstanceTemplateIdentifier";

        /// <summary>
        /// Represents Doller Destination Instance Template Identifier In lower.
        /// </summary>
        public const string DestinationInstanceTemplateIdentifierDollarLabelSmall = "$destinationinstancetemplateidentifier";

        /// <summary>
        /// Represents SourceInstanceIdentifierLabel.
        /// </summary>
        public const string SourceInstanceIdentifierLabel = "SourceInstanceIdentifier";

        /// <summary>
        /// Represents DestinationInstanceIdentifierLabel.
        /// </summary>
        public const string DestinationInstanceIdentifierLabel = "DestinationInstanceIdentifier";

        /// <summary>
        /// Represents SourceInterfaceIdentifierLabel.
        /// </summary>
        public const string SourceInterfaceIdentifierLabel = "SourceInterfaceIdentifier";

        /// <summary>
        /// Represents Doller Source Interface Identifier.
        /// </summary>
        public const string SourceInterfaceIdentifierDollarLabel = "$SourceInterfaceIdentifier";

        /// <summary>
        /// Represents Doller Source Interface Identifier In lower.
        /// </summary>
        public const string SourceInterfaceIdentifierDollarLabelSmall = "$sourceinterfaceidentifier";

        /// <summary>
        /// Represents DestinationInterfaceIdentifier.
        /// </summary>
        public const string DestinationInterfaceIdentifierLabel = "DestinationInterfaceIdentifier";

        /// <summary>
        /// Represents Doller DestinationInterfaceIdentifier.
        /// </summary>
        public const string DestinationInterfaceIdentifierDollarLabel = "$DestinationInterfaceIdentifier";

        /// <summary>
        /// Represents Doller DestinationInterfaceIdentifier In lower.
        /// </summary>
        public const string DestinationInterfaceIdentifierDollarLabelsmall = "$destinationinterfaceidentifier";

        /// <summary>
        /// Represents SourceInterfacePathLabel.
        /// </summary>
        public const string SourceInterfacePathLabel = "SourceInterfacePath";

        /// <summary>
        /// Represents Doller SourceInterfacePath.
        /// </summary>
        public const string SourceInterfacePathDollarLabel = "$SourceInterfacePath";

        /// <summary>
        /// Represents Doller SourceInterfacePath In lower.
        /// </summary>
        public const string SourceInterfacePathDollarLabelSmall = "$sourceinterfacepath";

        /// <summary>
        /// Represents DestinationInterfacePathLabel.
        /// </summary>
        public const string DestinationInterfacePathLabel = "DestinationInterfacePath";

        /// <summary>
        /// Represents Doller DestinationInterfacePathDollarLabel.
        /// </summary>
        public const string DestinationInterfacePathDollarLabel = "$DestinationInterfacePath";

        /// <summary>
        /// Represents Doller DestinationInterfacePathDollarLabel In lower.
        /// </summary>
        public const string DestinationInterfacePathDollarLabelSmall = "$destinationinterfacepath";

        /// <summary>
        /// Represents BindingTypeLabel.
        /// </summary>
        public const string BindingTypeLabel = "BindingType";

        /// <summary>
        /// Represents ModbusAttribute
        /// </summary>
        public const string ModbusAttributeName = "Hardware family";

        /// <summary>
        /// Represents ModbusAttribute
        /// </summary>
        public const string ModbusAttributeValue = "Modbus TCP Device";

        /// <summary>
        /// Represents Elements label under template.
        /// </summary>
        public const string ElementsLabel = "Elements";

        /// <summary>
        /// Represents Elements label under template in lower case.
        /// </summary>
        public const string ElementsLabelLower = "elements";

        /// <summary>
        /// Represents IsValid label under template.
        /// </summary>
        public const string IsValidLabel = "IsValid";

        /// <summary>
        /// Represents IsAssigned label under template.
        /// </summary>
        public const string IsAssignedLabel = "IsAssigned";

        /// <summary>
        /// Represents FacetType Label.
        /// </summary>
        public const string FacetTypeLabel = "FacetType";

        /// <summary>
        ///  Represents FacetName Label.
        /// </summary>
        public const string FacetNameLabel = "FacetName";

        /// <summary>
        /// Represents comma separator
        /// </summary>
        public const string CommaSeparator = ",";

        /// <summary>
        /// Represents Source Instance Name
        /// </summary>
        public const string SourceInstanceNameLabel = "SourceInstanceName";

        /// <summary>
        /// Represents Source Instance Name
        /// </summary>
        public const string SourceInstanceNameDollarLabel = "$SourceInstanceName";

        /// <summary>
        /// Represents Source Instance Name
        /// </summary>
        public const string SourceInstanceNameDollarLabelSmall = "$sourceinstancename";

        /// <summary>
        /// Represents Instance Source Label.
        /// </summary>
        public const string SourcePathLabel = "SourceLocation";

        /// <summary>
        /// Represents Source label with dollar symbol.
        /// </summary>
        public const string SourcePathDollarLabel = "$SourceLocation";

        /// <summary>
        /// Represents Source label with dollar symbol in small.
        /// </summary>
        public const string SourcePathDollarLabelSmall = "$sourcelocation";

        /// <summary>
        /// Represents Destination Path label.
        /// </summary>
        public const string DestinationPathLabel = "DestinationLocation";

        /// <summary>
        /// Represents Destination label with dollar symbol.
        /// </summary>
        public const string DestinationPathDollarLabel = "$DestinationLocation";

        /// <summary>
        /// Represents Destination label with dollar symbol in small case.
        /// </summary>
        public const string DestinationPathDollarLabelSmall = "$destinationlocation";

        /// <summary>
        /// Represents interface header.
        /// </summary>
        public const string InterfacesHeader = ":Interfaces";

        /// <summary>
        /// Represents Destination Instance Name
        /// </summary>
        public const string DestinationInstanceNameLabel = "DestinationInstanceName";

        /// <summary>
        /// Represents Destination Instance Name
        /// </summary>
        public const string DestinationInstanceNameDollarLabel = "$DestinationInstanceName";

        /// <summary>
        /// Represents Destination Instance Name in small case.
        /// </summary>
        public const string DestinationInstanceNameDollarLabelSmall = "$destinationinstancename";

        /// <summary>
        /// Represents Is Source Instance Hierarchical
        /// </summary>
        public const string IsSourceInstanceHierarchicalLabel = "IsSourceInstanceHierarchical";

        /// <summary>
        /// Represents Is Destination Instance Hierarchical
        /// </summary>
        public const string IsDestinationInstanceHierarchicalLabel = "IsDestinationInstanceHierarchical";

        /// <summary>
        /// Represents $.
        /// </summary>
        public const string DollarSign = "$";

        /// <summary>
        /// Represents :
        /// </summary>
        public const string Colon = ":";

        /// <summary>
        /// Represents :InterfaceLinks.
        /// </summary>
        public const string InterfaceLinksHeaderPrefix = ":InterfaceLinks";

        /// <summary>
        /// Represents $IsHierarchical
        /// </summary>
        public const string IsHierarchicalDollarLabel = "$IsHierarchical";
        /// <summary>
        /// Represents $ishierarchical
        /// </summary>
        public const string IsHierarchicalDollarLabelSmall = "$ishierarchical";

        /// <summary>
        /// Represents NewDestinationLocation.
        /// </summary>
        public const string NewDestinationPathDollarLabel = "$NewDestinationLocation";

        /// <summary>
        /// Represents NewDestinationInstanceName.
        /// </summary>
        public const string NewDestinationInstanceNameDollarLabel = "$NewDestinationInstanceName";

        /// <summary>
        /// Represents NewDestinationInterfacePath.
        /// </summary>
        public const string NewDestinationInterfacePathDollarLabel = "$NewDestinationInterfacePath";

        /// <summary>
        /// Represents NewDestinationInstanceTemplateIdentifier.
        /// </summary>
        public const string NewDestinationInstanceTemplateIdentifierDollarLabel = "$NewDestinationInstanceTemplateIdentifier";

        /// <summary>
        /// Represents NewDestinationInterfaceIdentifier.
        /// </summary>
        public const string NewDestinationInterfaceIdentifierDollarLabel = "$NewDestinationInterfaceIdentifier";

        /// <summary>
        /// Represents BindingType.
        /// </summary>
        public const string BindingTypeDollarLabel = "$BindingType";

        /// <summary>
        /// Represents $newdestinationlocation.
        /// </summary>
        public const string NewDestinationPathDollarLabelSmall = "$newdestinationlocation";

        /// <summary>
        /// Represents $newdestinationinstancename.
        /// </summary>
        public const string NewDestinationInstanceNameDollarLabelSmall = "$newdestinationinstancename";

        /// <summary>
        /// Represents $newdestinationinterfacepath.
        /// </summary>
        public const string NewDestinationInterfacePathDollarLabelSmall = "$newdestinationinterfacepath";

        /// <summary>
        /// Represents $newdestinationinstancetemplateidentifier.
        /// </summary>
        public const string NewDestinationInstanceTemplateIdentifierDollarLabelSmall = "$newdestinationinstancetemplateidentifier";

        /// <summary>
        /// Represents $newdestinationinterfaceidentifier.
        /// </summary>
        public const string NewDestinationInterfaceIdentifierDollarLabelSmall = "$newdestinationinterfaceidentifier";

        /// <summary>
        /// Represents $bindingtype.
        /// </summary>
        public const string BindingTypeDollarLabelSmall = "$bindingtype";

        /// <summary>
        /// Represents Workspace Identifier.
        /// </summary>
        public const string WorkspaceIdentifier = "WorkspaceIdentifier";

        /// <summary>
        /// Represents Position.
        /// </summary>
        public const string Position = "\"$Position(X,Y)\"";

        /// <summary>
        /// Represents InstanceLocation.
        /// </summary>
        public const string InstanceLocation = "InstanceLocation";

        /// <summary>
        /// Represents InstanceIdentifier.
        /// </summary>
        public const string InstanceIdentifier = "InstanceIdentifier";

        /// <summary>
        /// Represents $workspaceidentifier.
        /// </summary>
        public const string DollarWorkspaceIdentifier = "$workspaceidentifier";

        /// <summary>
        /// Represents IsDisabledFiltered.
        /// </summary>
        public const string IsDisabledFiltered = "$IsDisabledFiltered";

        /// <summary>
        /// Represents IsUnlinkedFiltered.
        /// </summary>
        public const string IsUnlinkedFiltered = "$IsUnlinkedFiltered";

        /// <summary>
        /// Represents "$position(x,y)".
        /// </summary>
        public const string DollarPositionLower = "\"$position(x,y)\"";

        /// <summary>
        /// Represents $instancelocation.
        /// </summary>
        public const string DollarInstanceLocationLower = "$instancelocation";

        /// <summary>
        /// Represents $templateidentifier.
        /// </summary>
        public const string DollarTemplateIdentifierLabelLower = "$templateidentifier";

        /// <summary>
        /// Represents $isdisabledfiltered.
        /// </summary>
        public const string DollarIsDisabledFilteredLower = "$isdisabledfiltered";

        /// <summary>
        /// Represents $isunlinkedfiltered.
        /// </summary>
        public const string DollarIsUnlinkedFilteredLower = "$isunlinkedfiltered";
    }
}
