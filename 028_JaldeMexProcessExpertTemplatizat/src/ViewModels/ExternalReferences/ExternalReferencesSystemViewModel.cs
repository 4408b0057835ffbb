/*
 * Stands for one external system in a template's references tree. On the first expansion it
 * queries that system's references for its Template through a wrapped frame, and hands each entity
 * to ExternalReferencesViewModel.CreateViewModel, whose creators call GetOrCreate to file items
 * into this node's Categories. isGenerated is set only once a result has been processed, so later
 * expansions do not query again.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.ObjectModels;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences
{
    /// <summary>
    /// A minimal Entity carrying only a system name; it is the model passed to CreateViewModel when
    /// one system node is built per name.
    /// </summary>
    public class SystemItem : Entity
    {
        public string Name { get; private set; }
        public SystemItem(string name)
        {
            Name = name;
        }
    }
    public class ExternalReferencesSystemViewModel : ExternalReferencesItemViewModel
    {
        #region Fields
        /// <summary>
        /// Wraps the base frame with the system name and "Templatization"; only Explore's query
        /// uses it, while the categories use the unwrapped Frame.
        /// </summary>
        private readonly FrameWrapper localFrame;
        private bool isGenerated;
        private bool isExpanded;
        private ObservableCollection<ExternalReferenceCategoryViewModel> categories;
        #endregion
        #region Properties

        #region SystemNamespace
        protected string SystemNamespace { get; set; }
        /// <summary>
        /// Only the getter is overridden, so the shown name is always SystemNamespace, and a value
        /// set through the inherited setter is never returned.
        /// </summary>
        public override string NameToShow { get { return SystemNamespace; } }
        #endregion

        #region IsExpanded

        /// <summary>
        /// Every set notifies and then runs OnExpandedChanged, so expanding is what triggers
        /// loading.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                isExpanded = value;
                RaiseViewModelPropertyChanged("IsExpanded");
                OnExpandedChanged();
            }
        }

        #endregion

        #region Categories

        public ObservableCollection<ExternalReferenceCategoryViewModel> Categories
        {
            get { return categories; }
            set
            {
                categories = value;
                RaiseViewModelPropertyChanged("Categories");
            }
        }

        #endregion

        #region Template

        /// <summary>
        /// This property is used in ExternalReferencesViewModel
        /// </summary>
        public BaseTemplate Template { get; set; }

        #endregion

        #region Context

        public TemplatizationContext Context
        {
            // Throws unless the frame is an IContextProvider whose ContextInfo is a
            // TemplatizationContext.
            get { return (TemplatizationContext)((IContextProvider)Frame).ContextInfo; }
        }

        #endregion
        #endregion
        #region Con(Des)tructor

        public ExternalReferencesSystemViewModel(string system, IViewFrame viewFrame)
            : base(viewFrame)
        {
            this.localFrame = new FrameWrapper(this.Frame, system, "Templatization");
            SystemNamespace = system;
            categories = new ObservableCollection<ExternalReferenceCategoryViewModel>();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Collapsing does nothing; expanding before the first result arrives starts another query,
        /// because isGenerated is still false.
        /// </summary>
        private void OnExpandedChanged()
        {
            if(isExpanded)
            {
                if (isGenerated) return;
                Explore();
            }
        }

        /// <summary>
        /// CreateViewModel's return value is dropped because the creators add items to categories
        /// themselves; the flag is set after the loop so an exception leaves loading retryable.
        /// </summary>
        void ReferencesResult(IEnumerable<Entity> result)
        {
            foreach (var entity in result)
            {
                ExternalReferencesViewModel.CreateViewModel(entity, this, Context);
            }
            isGenerated = true;
        }


        #endregion
        #region Public Methods

        /// <summary>
        /// Returns the first category whose NameToShow matches by string equality, otherwise
        /// creates and appends one. A new category gets a wrapped frame only when both system and
        /// stage are non-null, so GetOrCreate("Other", null, null) reuses the given frame. No
        /// design is set here, so callers assign it.
        /// </summary>
        internal static ExternalReferenceCategoryViewModel GetOrCreate(
            IViewFrame frame,
            ObservableCollection<ExternalReferenceCategoryViewModel> collection,
            string identifier,
            string system, string stage)
        {
            var viewModel = collection.FirstOrDefault(c => c.NameToShow == identifier);
            if (viewModel != null) return viewModel;
            var newFrame = system != null && stage != null ? new FrameWrapper(frame, system, stage) : frame;
            viewModel = new ExternalReferenceCategoryViewModel(newFrame)
            {
                NameToShow = identifier,
            };
            collection.Add(viewModel);
            return viewModel;
        }

        public ExternalReferenceCategoryViewModel GetOrCreate(string identifier, string system, string stage)
        {
            return GetOrCreate(Frame, Categories, identifier, system, stage);
        }

        #endregion
        #region Explore
      
        /// <summary>
        /// A result that is not ResultObject&lt;IList&lt;Entity&gt;&gt; is ignored and isGenerated
        /// stays false, so the next expansion queries again.
        /// </summary>
        private void Explore()
        {
            var domainObjectService = localFrame.DomainObjectService;
            domainObjectService.ExecuteQuery(new GetExternalReferences { System = SystemNamespace, Target = Template })
                .ProceedWith((Result r) =>
                {
                    var result = r as ResultObject<IList<Entity>>;
                    if (result != null) ReferencesResult(result.Result);
                });
        }

        #endregion
    }
}
