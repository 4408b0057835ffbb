using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    /// <summary>
    /// A client command whose targets are the objects selected when it runs; the command decides
    /// whether a selection suits it and which object it binds to.
    /// </summary>
    public abstract class DynamicTargetCommand : UserCommand
    {
        /// <summary>
        /// All the selected targets, or the single target when only that was given.
        /// </summary>
        public List<object> SelectedObjects
        {
            get
            {
                if (this.AllTargets != null)
                {
                    return this.AllTargets;
                }

                return this.Target == null ? new List<object>() : new List<object> { this.Target };
            }
        }

        public virtual bool IsCommandAvailableForSelection(List<object> selectedObjects)
        {
            return selectedObjects != null && selectedObjects.Count > 0;
        }

        /// <summary>
        /// The object the command's binding is looked up for: by default the first selected one.
        /// </summary>
        public virtual object GetBindingTarget(List<object> selectedObjects)
        {
            return selectedObjects == null ? null : selectedObjects.FirstOrDefault();
        }
    }
}
