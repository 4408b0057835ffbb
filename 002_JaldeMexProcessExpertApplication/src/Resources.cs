using System;

namespace JaldeMex.ProcessExpert.Application
{
    /// <summary>
    /// Class containing strings
    /// </summary>
    internal class Resources
    {
        //Constants containing action names for Symbol, Primitive and Connector.
        //Public constant string containing the action name for 'Instance Inspector'
        public const string InstanceInspector = "Instance Inspector";

        /// <summary>
        /// Constant string containing the action name for 'Can Create Link'
        /// </summary>
        public const string CanCreateLink = "Can Create Link";
        //Public constant string containing the action name for 'Create Instance'
        public const string CreateInstance = "Create Instance";
        //Public constant string containing the action name for 'Create Link'
        public const string CreateLink = "Create Link";
        //Public constant string containing the action name for 'Delete'
        public const string Delete = "Delete";
        //Public constant string containing the information about 'Delete' action
        public const string DeleteAddInfo = "Instance can be deleted if the instance is not in edit mode";
        //Public constant string containing the action name for 'Remove Linked instance'
        public const string RemoveLinkedInstance = "Remove Linked Instance";
        //Public constant string containing the action name for 'Update Template'
        public const string ActionUpdateTemplate = "Update Template";
        //Public constant string containing the action name for 'Update Instance'
        public const string UpdateInstance = "Update Instance";
        //Public constant string containing the action name for 'Update Parameter'
        public const string UpdateParameter = "Update Parameter";
        //Public constant string containing the error message when the folder cannot be created.
        public const string CanNotCreateFolder = "Cannot create folder. ";
        //Public constant string containing the error message when the folder cannot be renamed
        public const string CannotRenameFolder = "Cannot rename folder. ";
        // Constant containing the string when the instance cannot be created
        public const string CanNotCreateInstance = "Not able to create instance.";
        //Public constant string containing the error message when the link cannot be retained (created between the instance and the converted connnector)
        public const string CanNotRetainLink = "Can not retain the link '{0}'.";
        //Public constant string containing the information message in the Disconnect to Link operation.
        public const string ConvertLink = "Convert link";
        //Public constant string containing the information message in the progress bar of the Disconnect to Link operation.
        public const string ConvertedToConnector = "Converted to connector";
        //Public constant string containing the command text for the command 'Convert to Line'
        public const string ConvertedToLine = "Converted to line";
        //Public constant string containing the command text for the command 'Convert to Connector'
        public const string ConvertToConnector = "Convert to connector";
        //Public constant string containing the command 'Converting'
        public const string Converting = "Converting";
        //Public constant string containing the information message for cannot update identifier
        public const string CannotUpdateIdentifier = "Cannot be updated due to name uniqueness conflict.";
        //Public constant string containing the confirmation required for delete operation
        public const string DeleteConfirmationMessage = "Are you sure you want to delete {0}?";
        //Public constant string containing the notification message for diffrent system paste error.
        public const string DiffSystemPasteError = "Not all copied items are from same System.";
        //Public constant string containing information message for empty identifier
        public const string EmptyIdentifierError = "Identifier cannot be empty.";
        //Public constant string containing the notification message for Link creation Error.
        public const string LinkCreationError = "Link creation failed.";
        //Public constant string containing the notification message for missing target instance.
        public const string MissingTargetInstance = "Target instance is expected!";
        //Public constant string containing the notification message for mixed objects paste error.
        public const string MixedObjectsPasteError = "Not all copied items are of type Application Domain Entities.";
        //Public constant string containing the information message for not unique identifier
        public const string NotUniqueIdentifier = "Identifier is not unique.";
        //Public constant string for null update argument in update command/menu
        public const string NullUpdateArgument = "Update Argument is null.";
        //Public constant string containing the message for same transient paste source and target error
        public const string SelfPasteError = "Source and Target can not be same.";
        //Public constant string containing the status of the Update Template operation
        public const string UpdateTemplateAborted = "Update Template operation is aborted.";
        //Public constant string containing the status of the Update Template operation
        public const string UpdateTemplateCompleted = "Update Template operation is completed.";
        //Public constant string containing the updating message
        public const string UpdatingMessage = "Updating {0} of {1}.";
        /// <summary>
        /// Shown when an area value could not be applied, so the user re-enters it rather than
        /// assuming it was saved.
        /// </summary>
        public const string AreaUpdationExceptionMessage = "Your changes are not updated, Please renter the value.";

        /// <summary>
        /// Placeholders in order: {0} and {1} are the instance and its template, {2} is the
        /// requested template, and {3} and {4} are the instance that already exists and its
        /// template. The caller must pass five arguments in this order.
        /// </summary>
        public const string ReplaceTemplateFailedMessage = "Replace Template for {0}({1}) to {2} has failed because {3}({4}) already exists";

        /// <summary>
        /// Constant containing the string of 'Skip' when the instance cannot be created
        /// </summary>
        public const string SkipAction = "Skip";

        /// <summary>
        /// Paste-hierarchy rule: a parent folder cannot be pasted below one of its own descendants.
        /// </summary>
        public const string CannotPasteUnderSameParentMessage = "Parent cannot be pasted under the child of its hierarchy.";
        /// <summary>
        /// Identifier validation message for the first character only. Later characters are
        /// reported with InvalidCharacterInIdentifier.
        /// </summary>
        public const string InvalidFirstCharacterInIdentifier = "The first character must be a letter or $.";

        /// <summary>
        /// {0} is the single offending character. One message is raised per invalid character
        /// found.
        /// </summary>
        public const string InvalidCharacterInIdentifier = "Character {0} is invalid.";
        //Public constant string containing the information message for Graphical Location
        public const string GraphicalLocation = "Graphical Location";
        //Public constant string containing the information message when no template version is specified
        public const string TemplateVersionNotSpecified = "template version is not specified.";
        //Public constant string containing the information message when template version is incorrect
        public const string IncorrectVersion = "template version [{0}] is incorrect.";
        //Public constant string containing the information message when no template identifier is specified.
        public const string TemplateIdentifierNotSpecified = "template identifier is not specified.";
        //Public constant string containing the information message when the template does not exist
        public const string TemplateDoesNotExist = "template ({0}[{1}]) does not exist.";
        //Public constant string containing the information message when the template's state is obsolete
        public const string TemplateObsolete = "template ({0}[{1}]) state is Obsolete.";
        //Public constant string containing the information message when the template is invalid
        public const string TemplateNotValid = "template ({0}[{1}]) is not valid.";
        //Public constant string containing the information message for template state not approved
        public const string TemplateNotApproved = "template ({0}[{1}]) state is Not Approved.";
        //Public constant string containing the information message when hierarchical value is not specified
        public const string HierarchicalValueNotSpecified = "hierarchical value is not specified";
        //Public constant string containing the information message when hierarchical value is incorrect
        public const string HierarchicalValueIncorrect = "value [{0}] is incorrect";
        //Public constant string containing the information message when hierarchical value is set
        public const string HierarchicalValue = "Hierarchical value";
        //Public constant string containing the information message when hierarchical name is set
        public const string Hierarchical = "Hierarchical";
        //Public constant string containing the application folder entity name
        public const string ApplicationFolder = "Application Folder";
        //Public constant string containing the application instance entity name
        public const string ApplicationInstance = "Application Instance";
        //Public constant string containing the delete application instance operation name
        public const string DeleteApplicationInstance = "Delete Application Instance";
        //Public constant string containing the create application folder operation name
        public const string CreateApplicationFolder = "Create Application Folder";
        //Public constant string containing the delete application folder operation name
        public const string DeleteApplicationFolder = "Delete Application Folder";
        //Public constant string containing the create operation name
        public const string Create = "Create";
        //Public constant string containing the Add to Workspace operation name
        public const string AddToWorkspace = "Add to Workspace";
        //Constant containing the notification message [Workspace summary]
        public const string WorkSpaceSummary = "Import Summary for WorkSpace: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";
        //Constant containing the notification message [folder summary]
        public const string FolderSummary = "Import Summary for Folder: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";
        //Constant containing the notification message [instance summary]
        public const string InstanceSummary = "Import Summary for Instance: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";
        //Constant containing the notification message [Link summary]
        public const string LinkSummary = "Import Summary for Link: Created({0}), Updated({1}), Deleted({2}), Skipped({3}), Warnings({4}), Failed({5})";
        //Constant containing the notification message [Folder export summary]
        public const string ExportFolderSummary = "Export Summary for Folder: Exported({0})";
        //Constant containing the notification message [Instance export summary]
        public const string ExportInstanceSummary = "Export Summary for Instance: Exported({0})";
        //Constant containing the notification message [Link export summary]
        public const string ExportLinkSummary = "Export Summary for Link: Exported({0})";
        //Constant containing the notification message [WorkSpace export summary]
        public const string ExportWorkspaceSummary = "Export Summary for Workspace: Exported({0})";
        //Constant containing the notification message [Identifier not unique]
        public const string IdentifierNotUniqueMessage = "{0} is not updated - setting the value to {1} resulted in instance identifier uniqueness violation.";
        //Constant containing the notification message [Path does not start with root]
        public const string PathDoesNotStartWithRootMessage = "{0} is not created - path [{1}] does not start with Root.";
        //Constant containing the notification message [instance of the specified template does not exist]
        public const string InstanceOfSpecifiedTemplateDoesNotExist = " - {0} of specified template {1} [{2}] does not exist.";
        //Constant containing the notification message [Instance cannot be updated]
        public const string InstanceCannotBeUpdated = "{0} ({1} [{2}]) cannot be updated in the specified location [{3}].";
        //Constant containing the notification message [Instance to delete does not exist]
        public const string ItemToDeleteDoesNotExistMessage = "{0} is not deleted - does not exist at specified path [{1}].";
        //Constant containing the notification message [Instance to delete's parent folder does not exist]
        public const string ItemToDeleteParentFolderDoesNotExistMessage = "{0} is not deleted - parent folder does not exist at specified path [{1}].";
        //Constant containing the notification message [Instance being pasted]
        public const string InstancePasted = "{0} ({1} [{2}]) is pasted";
        //Constant containing the notification message [Link deleted]
        public const string LinkDeleted = "Link is deleted between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [Link updated]
        public const string LinkUpdated = "Link is updated between {0}[{1}] and {2}[{3}] to {0}[{1}] and {4}[{5}]";
        //Constant containing the notification message [Delete link operation name]
        public const string DeleteLink = "Delete Link";
        //Constant containing the notification message [Update link operation name]
        public const string UpdateLink = "Update Link";
        //Constant containing the notification message [Link created]
        public const string LinkCreated = "Link is created between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [Incorrect path]
        public const string IncorrectPathMessage = "{0} is not created - path [{1}] provided was incorrect.";
        //Constant containing the notification message [Link not deleted [Generic]]
        public const string LinkDeleteFailureMessage = "Link is not deleted between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [Link not created [Generic]]
        public const string LinkCreateFailureMessage = "Link is not created between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [Link not updated [Generic]]
        public const string LinkUpdateFailureMessage = "Link is not updated between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [Invalid action]
        public const string InvalidActionMessage = "{0} is not imported - action {1} provided was incorrect.";
        //Constant containing the notification message [Location not provided]
        public const string LocationNotProvidedMessage = "{0} is not imported - location was not provided.";
        //Constant containing the notification message [Identifier not provided]
        public const string IdentifierNotProvidedMessage = "{0} is not imported - identifier was not provided.";
        //Constant containing the notification message [Parent folder does not exist]
        public const string ParentFolderDoesNotExistMessage = "{0} is not updated - parent folder does not exist at specified path [{1}].";
        //Constant containing the notification message [Item to update does not exist]
        public const string ItemToUpdateDoesNotExistMessage = "{0} is not updated - does not exist at specified path [{1}].";
        //Constant containing the notification message [Graphical location incorrect]
        public const string IncorrectGraphicalLocationMessage = "{0} graphical location is not set - value [{1}] is incorrect.";
        //Constant containing the notification message [Graphical location incorrect]
        public const string OutOfRangeGraphicalLocationMessage = "{0} graphical location is not set - value [{1}] is out of the specified range [{2}-{3}].";
        //Constant containing the notification message [Name not provided]
        public const string NameParameterNotAvailableMessage = "{0} is not updated - instance name is not provided.";
        //Constant containing the notification message [Name empty]
        public const string NameParameterEmptyMessage = "{0} is not updated - instance name provided is empty.";
        //Constant containing the notification message [Hierarchical name not set]
        public const string HierarchicalValueCouldNotBeSetMessage = "{0} Hierarchical Name has not been changed because {1}.";
        //Constant containing the notification message [destination link incorrect/not present]
        public const string IncorrectDestinationLinkInfoMessage = "destination link information is not present or it is incorrect.";
        //Constant containing the notification message [destination instance does not have link]
        public const string DestinationInstanceDoesNotHaveLinkInfoMessage = "destination instance does not have link information.";
        //Constant containing the notification message [Source instance does not have link]
        public const string SourceInstanceDoesNotHaveLinkInfoMessage = "source instance does not have link information.";
        //Constant containing the notification message [Destination instance or link is not present]
        public const string DestinationInstanceOrLinkNotPresentMessage = "destination instance or destination link information is not present.";
        //Constant containing the notification message [New destination instance or link is not present]
        public const string NewDestinationInstanceOrLinkNotPresentMessage = "new destination link information is not present.";
        //Constant containing the notification message [Invalid link action]
        public const string InvalidLinkActionMessage = "action {0} provided was incorrect.";
        //Constant containing the notification message [Destination or source interface not present]
        public const string SourceOrDestinationInterfaceNotPresentMessage = "source interface or destination interface is not present.";
        //Constant containing the notification message [Link for deletion not available]
        public const string LinkNotAvailableMessage = "link was not available for deletion.";
        //Constant containing the notification message [Link for updation not available]
        public const string LinkNotAvailableforUpdateMessage = "link was not available for Updation.";
        //Constant containing the notification message [Instance skipped because it already exists]
        public const string ItemSkippedBecauseItExistsMessage = "{0} is skipped - it already exists.";
        //Constant containing the notification message [Link between instances]
        public const string LinkBetweenMessage = "Link between {0}[{1}] and {2}[{3}]";
        //Constant containing the notification message [No data to update]
        public const string NoDataToUpdateMessage = "{0} is skipped - no data to update.";
        /// <summary>
        /// Entity name used as the {0} subject in import messages when the item being reported is a
        /// link.
        /// </summary>
        public const string LinkEntity = "Link";
        //Constant containing the notification message [Item moved to a new location]
        public const string DeleteMessageAfterMove = "{0} is deleted - moved to {1}";

        //Constant containing the notification message [Application size limit-1]
        public const string ApplicationSizeLicenseNotificationMessage = "{0} is not successful - Aborting operation, license limit has reached or license not available.";
        //Constant containing the notification message [Application size limit-2]
        public const string InstanceCountExcededMaximumLimit = "Existing count of Application Instances are more than maximum allowed instances limit.\n Please refer About Dialog for more details";
        //Constant containing the notification message [Application size limit-3]
        public const string ApplicationSizeLimitMessage = "Aborting operation, license limit has reached or license not available.";
        //Constant containing the notification message [Application size limit-4]
        public const string LicenseLimitReached = "Aborting operation, license limit has reached or license not available.\nPlease refer About Dialog for more details.";
        //Constant containing the notification message [Pasting]
        public const string Pasting = "pasting";
        /// <summary>
        /// Label for the application-size licensing context.
        /// </summary>
        public const string ApplicationSize = "Application Size";
        /// <summary>
        /// Label that names the server side of the system in notifications.
        /// </summary>
        public const string Server = "System Server";

        /// <summary>
        /// {0} is the line and {1} the position at which the XML parse failed. Both are one-based
        /// as reported by the XML reader.
        /// </summary>
        public const string InvalidXmlMessage = "Unable to process the xml file at the following location \nLine: {0}\nPosition: {1}";
        //Constant containg information 'About Dialog' text.
        public const string AboutDialog = "About Dialog";
        //Constant containg Duplicate Facet Identifier Message
        public const string DuplicateFacetIdentifierMsg = "The identifier of the element '{0}' of instance {1} is conflicting with the element '{2}' of instance {3}.";
        //Constant contains the remark for messages where we are appending empty string
        public const string IsEmpty = " is empty.";
        //Constant containg Empty Facet Identifier Message
        public const string EmptyFacetIdentifierMsg = "The identifier of the element '{0}' of instance {1} is empty.";

        /// <summary>
        /// {0} and {1} are the template name and its version. The text points the user to the
        /// template logic, because identifier conflicts arise from it.
        /// </summary>
        public const string ErrorDuringInstanceCreation = "Unable to create instance of {0}[{1}]. Verify the template logic for conflicting identifier.";
        /// <summary>
        /// The instance is still created in this case. The message only warns that its element
        /// identifiers are not unique.
        /// </summary>
        public const string InstanceCreatedWithNonuniqueIdentifier = "Instance {0} is created with non unique element identifier. Update the identifier of this instance or modify the template logic.";
        /// <summary>
        /// Progress text shown while the identifier cache is built, before any uniqueness checks
        /// can run.
        /// </summary>
        public const string InitializeIdentifierCache = "Initializing Identifier Cache.";

        /// <summary>
        /// {0} is the item and {1} is the reason, which is placed on a new line.
        /// </summary>
        public const string AliasNotUpdatedMessage = "Unable to update alias of {0}. \n{1}";
        /// <summary>
        /// Name of the top-level folder. Import paths must start with this text; see
        /// PathDoesNotStartWithRootMessage.
        /// </summary>
        public const string Root = "Root";
        /// <summary>
        /// Status text shown while folders are being renumbered, during which graphical locations
        /// cannot be edited.
        /// </summary>
        public const string LockedForGraphicalLocationUpdate = "Locked for graphical location update";

        //Application Import related messages
        public const string ImportNotSuccessfulMessage = "Import not successful. Please see the notification panel for details.";
        /// <summary>
        /// Import summaries point to the notification panel, where the per-row details are
        /// reported.
        /// </summary>
        public const string ImportWarningMessage = "Import completed with warnings. Please see the notification panel for details.";
        /// <summary>
        /// Move counterpart of ImportWarningMessage.
        /// </summary>
        public const string MoveWarningMessage = "Move completed with warnings. Please see the notification panel for details.";
        /// <summary>
        /// Move counterpart of ImportNotSuccessfulMessage.
        /// </summary>
        public const string MoveNotSuccessfulMessage = "Move not successful. Please see the notification panel for details.";
        /// <summary>
        /// Paste counterpart of ImportWarningMessage.
        /// </summary>
        public const string PasteWarningMessage = "Paste completed with warnings. Please see the notification panel for details.";

        /// <summary>
        /// Status text for an operation that the user or a license check stopped.
        /// </summary>
        public const string Aborted = "Aborted";

        // Constant containing the information message for migration completion.
        public const string MigrationSuccessful = "Migration from 4.3 to 4.4 completed successfully.";

        //Constant containing the Folder header
        public const string FolderHeader = ":folders";

        /// <summary>
        /// Constant containing the Interface Link header
        /// </summary>
        public const string InterfaceLinksHeader = ":interfacelinks";

        //Constant containing the Workspace interface header.
        public const string AssetWorkspaceHeader = ":workspaceidentifier";

        //Constant containing the WorkSpaces header.
        public const string WorkSpacesHeader = ":workspaces";

        //Constant containing the notification message [Import not successfull]
        public const string ImportNotSuccessful = "Import not successful.";
        //Constant containing the notification message [Import workspace not successful]
        public const string ImportWithoutInstances = "Import not successful: Instance data is missing.";
        //Constant containing the notification message [single import operation not successfull]
        public const string ImportWorkspaceWithoutInstances = "Row {0}: Instance data is missing for the workspace.";
        //Constant containing the notification message [Invalid header]
        public const string ImportFailedInvalidHeader = "Row {0}: Invalid header '{1}'.";
        //Constant containing the notification message [Invalid group header]
        public const string ImportFailedInvalidGroupHeader = "Row {0}: Group header is missing or invalid.";
        //Constant containing the notification message [No mandatory headers]
        public const string ImportFailedNoMandatoryHeader = "Row {0}: Required headers are missing or invalid.";
        //Constant containing the notification message [No mandatory headers with column value]
        public const string ImportFailedNoMandatoryHeaderWithValue = "Row {0}: Required header is missing '{1}'.";
        //Constant containing the notification message [First row does not start with :]
        public const string HeaderStartsWith = "Row {0}: Header row must start with a colon (:).";
        //Constant containing the notification message [Invalid format]
        public const string ImportFailedInvalidFormat = "Row {0}: Invalid format.";
        //Constant containing the notification message [Invalid template]
        public const string ImportFailedWithInvalidTemplate = "Import not successful.\nInvalid template: '{0}'.";
        //Constant containing the notification message
        public const string ImportFailMessageCsv = "Unable to import {0} because of missing {1} in data row {2}.";
        //Constant containing the notification message
        public const string ImportFailMessage = "Unable to import {0} because of missing {1}.";
        //Constant containing the notification message
        public const string ImportFailMessageMissingOrIncorrect = "Unable to import {0} because of missing or incorrect {1}.";

        //Constant containing the information message for Instance Identifier
        public const string IdentifierString = "instance name";

        //Constant containing the information message for Instance Location
        public const string LocationString = "location";

        //Constant containing the information message for Interface Link Header
        public const string InterfaceLinkHeader = "Interface links header";

        /// <summary>
        /// {0} is the lookup key that had no identifier entry.
        /// </summary>
        public const string IdentifierNotFound = "Identifier not found for the key '{0}'.";
    }
}
