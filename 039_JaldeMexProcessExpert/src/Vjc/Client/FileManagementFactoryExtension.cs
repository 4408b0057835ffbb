/*
 * Builds view models for project and content models in the project explorer. A VjcProject that
 * arrives with a non-null UI context and a ViewModelExtraConstructionStateInfo gets either the
 * include-projects or the user-files view model, chosen by the context's text, and the state
 * info's owner is passed on. Every other model goes to a lookup keyed by its exact runtime type.
 */
using System;
using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Client.AssignmentEditor;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class FileManagementFactoryExtension : DisposableViewModelFactoryExtension
    {
        /// <summary>
        ///     A delegate to return a <see cref="ViewModelBase" />
        /// </summary>
        /// <param name="model">The model</param>
        /// <param name="view">The view</param>
        /// <param name="uiContext">The UI context</param>
        /// <param name="stateInfo">The extra construction information</param>
        /// <returns>a <see cref="ViewModelBase" /></returns>
        private delegate ViewModelBase GetViewModel(Object model , IViewFrame view , Object uiContext , IExtraConstructionStateInfo stateInfo);

        /// <summary>
        /// Keyed by exact type, so a subclass of a listed type is not found. All three entries
        /// ignore the context and state info arguments, and both local content types are passed on
        /// as LocalContent.
        /// </summary>
        private readonly Dictionary<Type , GetViewModel> knownTypes = new Dictionary<Type , GetViewModel>
        {
            {typeof(LocalProjectContent) , (model , view , context , info) => new LocalContentViewModel((LocalContent)model , view)},
            {typeof(LocalUFilesContent) , (model , view , context , info) => new LocalContentViewModel((LocalContent)model , view)},
            {typeof(LocalContentReference) , (model , view , context , info) => new ContentReferenceViewModel((ContentReference)model , view)}
        };

        public override object CreateViewModel(object model , IViewFrame view , object uicontext ,
            IExtraConstructionStateInfo stateInfo)
        {
            var fileModel = model as VjcProject;
            var info = stateInfo as ViewModelExtraConstructionStateInfo;
            if (uicontext != null && fileModel != null && info != null)
            {
                var viewModelContext = uicontext.ToString();
                // The comparison ignores case, so a context whose ToString gives the resource text
                // in any casing selects this branch.
                if (string.Equals(viewModelContext , VjcTextResources.IncludeProjects , StringComparison.OrdinalIgnoreCase))
                {
                    var owner = info.Owner;
                    return new IncludeProjectsViewModel(fileModel , view , owner);
                }
                if (string.Equals(viewModelContext , VjcTextResources.AttachUserFiles , StringComparison.OrdinalIgnoreCase))
                {
                    var owner = info.Owner;
                    return new UserFilesViewModel(fileModel , view , owner);
                }
            }
            // A VjcProject whose context matches neither resource text also reaches this line. A
            // model whose type is not a key makes the indexer throw KeyNotFoundException.
            return knownTypes[model.GetType()].Invoke(model , view , uicontext , stateInfo);
        }

        /// <summary>
        /// Every type is reported as supported and none as having a known base, so within this
        /// class the type lookup in CreateViewModel is the only filter.
        /// </summary>
        public override bool HasKnownBase(Type modelObjType)
        {
            return false;
        }

        public override bool IsSupported(Type modelObjType)
        {
            return true;
        }
    }
}
