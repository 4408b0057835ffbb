namespace JaldeMex.ProcessExpert.Instantiation
{
    using System;

    /// <summary>
    /// Text resources class.
    /// </summary>
    public static class TextResources
    {
        /// <summary>
        /// Represents the confirmation message when user tries to delete folder or instance.
        /// </summary>
        public const string DeleteConfirmationMessage = "Are you sure you want to delete {0}?";

        /// <summary>
        /// Error message if identifier is empty
        /// </summary>
        public const string EmptyIdentifierError = "Identifier cannot be empty.";

        /// <summary>
        /// Represents the error message shown when user tries to enter a duplicate Parameter Identifier.
        /// </summary>
        public const string FolderParameterIdentifierNotUnique = "Folder parameter identifier is not unique.";

        /// <summary>
        /// Unable to set instance identifier.
        /// </summary>
        public const string UnableToSetInstanceIdentifier = "Instance Identifier can not be set directly.";

        /// <summary>
        /// The identifier is not unique.
        /// </summary>
        public const string NotUniqueIdentifier = "Identifier is not unique.";

        /// <summary>
        /// Not unique name error message while renaming folder
        /// </summary>
        public const string NotUniqueIdentifierError = "Unable to rename the folder because Identifier is not unique.";

        /// <summary>
        ///  Not valid identifier format.
        /// </summary>
        public const string IdentifierNotValid = "Identifier is not valid.";

        /// <summary>
        /// Entity Function.
        /// </summary>
        public const string Function = "Function";

        /// <summary>
        /// Entity Interface.
        /// </summary>
        public const string Interface = "Interface";

        /// <summary>
        /// Entity ParticipantElement.
        /// </summary>
        public const string ParticipantElement = "Element";

        /// <summary>
        /// Getter of a string resource for template.
        /// </summary>
        public const string Template = "Template";

        /// <summary>
        /// Error message while trying to delete a locked folder.
        /// </summary>
        public const string CannotDeleteLockedFolder = "Cannot delete {0} as it is locked.";

        /// <summary>
        /// Text for parameters. Required for Instance item text.
        /// </summary>
        public const string Parameters = "Parameters";

        /// <summary>
        /// Label to show a aggregation of all violations related to element rules check on object property.
        /// </summary>
        public const string ElementRules = "Element Rules";

        /// <summary>
        /// Label to show a aggregation of all violations related to interface element rules check on object property.
        /// </summary>
        public const string InterfaceElementRules = "InterfaceElement Rules";

        /// <summary>
        /// Label to show a aggregation of all violations related to Interface rules check on object property.
        /// </summary>
        public const string InterfaceRules = "Interface Rules";

        /// <summary>
        /// Failure message if target instance is missing.
        /// </summary>
        public const string MissingTargetInstance = "Target instance is expected!";

        /// <summary>
        /// Failure message if self-linking occurs.
        /// </summary>
        public const string SelfLinkFailureMessage = "Source and destination instances cannot be same";

        /// <summary>
        /// Failure message if a null interface link joins incompatible interfaces.
        /// </summary>
        public const string IncompatibleNullInterfaceLinkMessage = "Both the source and destination should be of type null interface for null interface link";

        /// <summary>
        /// Delete entity template.
        /// </summary>
        public const string Delete = "Delete {0}";

        /// <summary>
        /// Represents Move
        /// </summary>
        public const string Move = "Move";

        /// <summary>
        ///  Action Update Template.
        /// </summary>
        public const string ActionUpdateTemplate = "Update Template";

        /// <summary>
        ///  Action Update Template AdditionalInfo.
        /// </summary>
        public const string AdditionalInfoUpdateTemplate = "Update Instance with latest available template version";

        /// <summary>
        /// Represents abort message for Update Template.
        /// </summary>
        public const string UpdateTemplateAborted = "Update Template operation is aborted.";

        /// <summary>
        /// Represents NothingToUpdateMessage.
        /// </summary>
        public const string NothingToUpdateMessage = "Template update operation not started. Unable to find a template of a later version for selected instances.";

        /// <summary>
        /// Represents NothingToUpdateMessage.
        /// </summary>
        public const string DevicesNothingToUpdateMessage = "Template update operation not started. Unable to find a template of a later version for selected devices.";

        /// <summary>
        /// Represents Viewing.
        /// </summary>
        public const string Viewing = "viewing";

        /// <summary>
        /// Represents LockedForUpdate.
        /// </summary>
        public const string LockedForUpdate = "Locked for update";

        /// <summary>
        /// Represents ReplaceTemplate.
        /// </summary>
        public const string ReplaceTemplate = "Replace Template";

        /// <summary>
        /// Represents Replace Template Add Info.
        /// </summary>
        public const string ReplaceTemplateAddInfo = "Replace Instance with any available template";

        /// <summary>
        /// Represents selection parameter migration message
        /// </summary>
        public const string SelectionParameterMigrationMsg = "Updated default value of $Selection parameters of {0}";

        /// <summary>
        /// Element Template does not have any available states.
        /// </summary>
        public const string ReferenceTypeExceedsElementStates = "Reference Type exceeds the number of Element States for '{0}'";

        /// <summary>
        ///  Interface Template does not have any available states.
        /// </summary>
        public const string RoleExceedsInterfaceInternalStates = "Role exceeds the number of Interface Internal States for '{0}'";

        /// <summary>
        /// Getter of a string resource for Instance format.
        /// </summary>
        public const string InstanceFormat = "{0} ({1} [{2}])";
        
        /// <summary>
        /// Getter of a string resource for Instance format.
        /// </summary>
        public const string InstanceFormatWithoutTemplateVersion = "{0} ({1})";

        /// <summary>
        /// Getter of a string resource for Instance format without identifier.
        /// </summary>
        public const string InstanceFormatWithoutIdentifier = "({1} [{2}])";
        
        /// <summary>
        /// Item has been Created.
        /// </summary>
        public const string ItemCreated = "{0} ({1} [{2}]) is created";
        
        /// <summary>
        /// Represents Alias.
        /// </summary>
        public const string Alias = "Alias";

        /// <summary>
        /// Represents area.
        /// </summary>
        public const string Area = "Area";

        /// <summary>
        /// Represents Alias class import error.
        /// </summary>
        public const string AliasCouldNotBeUpdatedMessage = "{0} alias [{1}] is not updated - resulted in instance identifier uniqueness violation.";

        /// <summary>
        /// Represents parameter cannot be created because of same identifier import error. 
        /// </summary>
        public const string ItemToCreateIsNotUniqueMessage = "{0} is not created - parameter with same identifier {1} already exists.";

        /// <summary>
        /// Represents proper value is not set to parameter message. 
        /// </summary>
        public const string ParameterValueNotSetMessage = "{0} parameter value is not set to {1}";

        /// <summary>
        /// Represents incorrect value in update error message.
        /// </summary>
        public const string IncorrectParameterValueFormatMessage = "{0} parameter has not been changed because value [{1}] is incorrect.";

        /// <summary>
        /// Represents incorrect value of selection in update error message.
        /// </summary>
        public const string IncorrectSelectionValueFormatMessage = "{0} element selection {1} because value [{2}] is incorrect.";

        /// <summary>
        /// Represents has been set to false.
        /// </summary>
        public const string HasBeenSetToFalse = "has been set to false";

        /// <summary>
        /// Represents has not been changed incorrect value of selection in update error message.
        /// </summary>
        public const string HasNotBeenChanged = "has not been changed";

        /// <summary>
        /// Represents incorrect value of selection in update error message.
        /// </summary>
        public const string IncorrectSelectionValueFormatMessageEmpty = "{0} element selection {1} because value is empty.";

        /// <summary>
        /// Represents deleted identifier is used in update error message.
        /// </summary>
        public const string FolderParameterDoesNotExistMessage = "{0} is not updated - does not exist.";

        /// <summary>
        /// Represents Folder entity.
        /// </summary>
        public const string FolderEntity = "Folder";

        /// <summary>
        /// Represents the folder entity.
        ///  </summary>
        public const string TheFolderEntity = "the folder";

        /// <summary>
        /// Represents Folder(s) entity.
        /// </summary>
        public const string FoldersEntity = "Folder(s)";

        /// <summary>
        /// Represents Instance entity.
        /// </summary>
        public const string InstanceEntity = "Instance";

        /// <summary>
        /// Represents Instance(s) entity.
        /// </summary>
        public const string InstancesEntity = "Instance(s)";

        /// <summary>
        /// Represents folder parameter entity.
        /// </summary>
        public const string FolderParameterEntity = "FolderParameter";

        /// <summary>
        /// Instance template update error to the same version message.
        /// </summary>
        public const string UpdateToSameTemplateMessage = "{0} ({1} [{2}]) template is not replaced - selected template is the existing template.";

        /// <summary>
        /// Represents template not found message.
        /// </summary>
        public const string TemplateNotFoundMessage = "{0} is not updated - template ({1}[{2}]) does not exist.";

        /// <summary>
        /// Represents device template is not found message.
        /// </summary>
        public const string DeviceNotFound = "{0} is not updated - Device {1} does not exist.";

        /// <summary>
        /// Represents instance template is not found message.
        /// </summary>
        public const string InstanceNotFound = "{0} is not updated - Instance {1} does not exist.";

        /// <summary>
        /// Error message for locked instance.
        /// </summary>
        public const string UpdateTemplateLockMessage = "{0} ({1} [{2}]) template is not updated - locked for modification.";

        /// <summary>
        /// Identifier not unique error message for updating template.
        /// </summary>
        public const string UpdateTemplateIdentifierNotUniqueMessage = "{0} ({1} [{2}]) template is not updated - {3}({4}) already exists.";

        /// <summary>
        /// Instance Template Entity.
        /// </summary>
        public const string InstanceTemplateEntity = "Instance Template";

        /// <summary>
        /// Instance Moved message.
        /// </summary>
        public const string InstanceMoved = "{0} ({1} [{2}]) is moved from ({3}) to ({4})";

        /// <summary>
        /// Folder Moved message.
        /// </summary>
        public const string FolderMoved = "{0} is moved from ({1}) to ({2})";

        /// <summary>
        /// Device Template Entity.
        /// </summary>
        public const string DeviceTemplateEntity = "Device Template";

        /// <summary>
        /// Instance template updated message.
        /// </summary>
        public const string UpdateTemplateMessage = "{0} ({1}) is updated from v[{2}] to v[{3}]";

        /// <summary>
        /// Represents template replaced message.
        /// </summary>
        public const string ReplaceTemplateMessage = "{0} is replaced from {1} [{2}] to {3} [{4}]";

        /// <summary>
        /// Represents replace entity
        /// </summary>
        public const string ReplaceEntity = "Replace";

        /// <summary>
        /// Identifier uniqueness violated message.
        /// </summary>
        public const string InstanceIdentifierUniquenessViolatedMessage = "Identifier uniqueness is violated for {0}.";

        /// <summary>
        /// Represents no parameter identifier provided import error mesage.
        /// </summary>
        public const string FolderParameterIdentifierMissing = "Parameter is not upated for {0} - Paramter identifier missing in import file.";

        /// <summary>
        /// Represents parameter string.
        /// </summary>
        public const string ParameterString = "parameter.";

        /// <summary>
        /// Represents enabled.
        /// </summary>
        public const string Enabled = "enabled";

        /// <summary>
        /// Represents Work Space entity.
        /// </summary>
        public const string WorkSpaceEntity = "WorkSpace";

        /// <summary>
        ///  Represents Work Spaces entity.
        /// </summary>
        public const string WorkSpacesEntity = "WorkSpace(s)";

        /// <summary>
        /// Represents Work Space has been created.
        /// </summary>
        public const string WorkSpaceCreated = "{0} is created";

        /// <summary>
        /// Work Space Updated message.
        /// </summary>
        public const string WorkSpaceUpdated = "{0} is updated";

        /// <summary>
        /// Work Space deleted message.
        /// </summary>
        public const string WorkSpaceDeleted = "{0} is deleted";

        /// <summary>
        /// Name pin name.
        /// </summary>
        public const string ItemNamePinName = "ItemName";
    }
}
