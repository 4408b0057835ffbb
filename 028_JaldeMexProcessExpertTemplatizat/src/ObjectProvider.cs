/*
 * Base for extensions that choose a view model type from the runtime type of the object being
 * edited. Subclasses fill Mapper with pairs of designed type and view model type.
 * CanProvideViewModel answers whether any pair applies, and GetViewModelContextInfo returns the
 * chosen pair as a ViewModelInfo.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    public abstract class ObjectProvider : ObservableViewModelBase, IViewModelProvider, IClientExtension, IDisposable
    {
        #region Properties

        public IMetaExtension Metadata { get; set; }
        /// <summary>
        /// Key is the designed type matched against the sender; value is the view model type to
        /// create. Subclasses must set it before either lookup runs, or the lookups throw.
        /// </summary>
        protected Dictionary<Type, Type> Mapper { get; set; }
        
        #endregion

        #region IViewModelProvider  Implementation
        
        /// <summary>
        /// Entries are scanned in reverse enumeration order, testing the sender's runtime type
        /// against each key with IsClassOrSubclass; sender must not be null.
        /// </summary>
        public virtual bool CanProvideViewModel(object sender, TemplatizationContext context, params object[] parameters) { return Mapper.Reverse().Any(map => sender.GetType().IsClassOrSubclass(map.Key)); }
        /// <summary>
        /// Because of the reverse scan, when several keys match the sender, the entry enumerated
        /// last is the one returned. If no key matches, the result is null.
        /// </summary>
        public virtual ViewModelInfo GetViewModelContextInfo(object sender, TemplatizationContext context, params object[] parameters) { return Mapper.Reverse().Where(type => sender.GetType().IsClassOrSubclass(type.Key)).Select(type => new ViewModelInfo { TypeDesigned = type.Key, TypeViewModel = type.Value }).FirstOrDefault(); }
        #endregion
    }
}
