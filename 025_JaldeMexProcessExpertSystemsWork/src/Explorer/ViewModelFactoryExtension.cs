using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    /// <summary>
    /// Provides creation of the view models.
    /// Creation of the view models for the model objects of the "SystemsWorkArea" domain.
    /// </summary>
    public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
    {
        public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
        {
            // A system asked for with the "Properties" UI context gets a properties view model,
            // and any other system gets a tree node view model. The stateInfo is cast without a
            // check, so callers must pass ViewModelExtraConstructionStateInfo.
            PeSystem system = model as PeSystem;
            if ((system != null) && (uicontext!= null) && (uicontext.ToString() == "Properties"))
            {
                return new PropertiesViewModel(((ViewModelExtraConstructionStateInfo)stateInfo).Owner, true);
            }

            if (system != null)
            {
                return new PeSystemViewModel(system, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner, view);
            }

            Group group = model as Group;

            if (group != null)
            {
                return new GroupViewModel(group, ((ViewModelExtraConstructionStateInfo)stateInfo).Owner, view);
            }

            // Any model that is neither a system nor a group yields null, even a Root that
            // IsSupported accepts.
            return null;
        }

        /// <summary>
        /// Returns a value informing if there is a view model factory is registered for the supplied type.
        /// </summary>
        /// <param name="modelObjType">Type the view model factory should be created for.</param>
        /// <returns>Returns true if there is an view model factory is registered for the supplied type , if not returns false.</returns>
        public override bool HasKnownBase(System.Type modelObjType)
        {
            return false;
        }

        /// <summary>
        /// Returns true if this factory extension supports modeltype
        /// </summary>
        /// <param name="modelObjType"> Type to be checked.</param>
        /// <returns>
        /// true, if the conversion form modelObjType to implementation type is supported. Otherwise false.
        /// </returns>
        /// 
        public override bool IsSupported(System.Type modelObjType)
        {
            // Only exact type matches count, so subclasses of these types are not supported unless
            // they are listed here.
            return (((modelObjType == typeof(PeSystem))
                || (modelObjType == typeof(Group))
                || (modelObjType == typeof(Root))));
        }
    }
}
