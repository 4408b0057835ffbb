using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Common base for parameter list rows. Its virtual properties are plain storage until a
    /// subclass binds them to a model.
    /// </summary>
    public abstract class ParameterItemViewModel : InteractiveViewModelBaseWithValidation
    {
        private bool isSystemParameter;
        private bool isCategory;
        private ParametersViewModel parametersViewModel;
        private GraphObject graphObject;

        /// <summary>
        /// Gets or sets the Category.
        /// </summary>
        public virtual string Category
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public virtual string Identifier
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Alias.
        /// </summary>
        public virtual string Alias
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the validation script.
        /// </summary>
        public virtual string Validation
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Description.
        /// </summary>
        public virtual string Description
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Type.
        /// </summary>
        public virtual CanonicalType Type
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultValue.
        /// </summary>
        public virtual object DefaultValueViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the DefaultValue.
        /// </summary>
        public virtual string DefaultValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the Format.
        /// </summary>
        public virtual string Format
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the parameter is locked to be overriden.
        /// </summary>
        public virtual bool IsLocked
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the enumerations in a strong type.
        /// </summary>
        public virtual ObservableCollection<Enumeration> EnumerationsValues
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Context.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                // Throws if the frame's ContextInfo is not a BaseTemplateEditorContext.
                return (BaseTemplateEditorContext)this.Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the instance of <see cref="ParameterItemViewModel"/> is System.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSystemParameter
        {
            get
            {
                return this.isSystemParameter;
            }

            protected set
            {
                if (this.isSystemParameter != value)
                {
                    this.isSystemParameter = value;
                    RaiseViewModelPropertyChanged("IsSystemParameter");
                }
            }
        }

        /// <summary>
        /// Flags computed from other properties raise no notification of their own. Bindings update
        /// only when the row is rebuilt.
        /// </summary>
        public bool IsSystemParameterOrCategory
        {
            get
            {
                return IsSystemParameter || IsCategory;
            }
        }

        public bool IsSystemParameterOrCategoryOrDeferred
        {
            get
            {
                return IsSystemParameter || IsCategory || IsDeferred;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the instance of <see cref="ParameterItemViewModel"/> is Category.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsCategory
        {
            get
            {
                return this.isCategory;
            }

            protected set
            {
                if (this.isCategory != value)
                {
                    this.isCategory = value;
                    RaiseViewModelPropertyChanged("IsCategory");
                }
            }
        }

        /// <summary>
        /// Based on the runtime model type, so it holds for DeferredParameter and any subclass of
        /// it.
        /// </summary>
        public bool IsDeferred
        {
            get
            {
                return Model is DeferredParameter;
            }
        }

        public bool IsNotDeferred
        {
            get
            {
                return !IsDeferred;
            }
        }

        public virtual bool AllowReorder
        {
            get;
            set;
        }

        [RaisePropertyChanged]
        public ParametersViewModel ParametersViewModel
        {
            get
            {
                return this.parametersViewModel;
            }

            set
            {
                if (this.parametersViewModel != value)
                {
                    this.parametersViewModel = value;
                    RaiseViewModelPropertyChanged("ParametersViewModel");
                }
            }
        }

        [RaisePropertyChanged]
        public GraphObject GraphObject
        {
            get
            {
                return this.graphObject;
            }

            protected set
            {
                if (this.graphObject != value)
                {
                    this.graphObject = value;
                    RaiseViewModelPropertyChanged("GraphObject");
                }
            }
        }

        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // No commands are offered until the graph view model for this parameter is known.
                if (GraphObject == null)
                {
                    return null;
                }

                var tmp = this.Frame.DomainObjectService.GetCommandTriggersCommands(this.GraphObject.Model, this.GraphObject, null, CommandTriggers.WithinList, true, "Tws.$NavigationTool");
                return tmp;
            }
        }

        protected ParameterItemViewModel(object model, IViewFrame view, ParametersViewModel parametersViewModel)
            : base(model, view)
        {
            this.ParametersViewModel = parametersViewModel;
        }
    }
}
