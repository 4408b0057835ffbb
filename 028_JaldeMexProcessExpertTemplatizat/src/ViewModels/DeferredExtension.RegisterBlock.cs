using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public partial class DeferredExtension
    {
        /// <summary>
        /// Finds the block the deferred is bound into; a change of that block's code is followed
        /// through the context's binding dependencies.
        /// </summary>
        private void RegisterBlock()
        {
            this.block = AutoBoundedExtension.GetRelativeBlock(this.deferred, this.context);
            if (this.block != null)
            {
                this.context.RegisterBindingDependencyObject(this, new List<string> { this.block.Identifier });
            }
        }
    }
}
