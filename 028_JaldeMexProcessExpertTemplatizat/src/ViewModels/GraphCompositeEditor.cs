/*
 * Provides a composite variant of the graph template editor that supplies its own binder and
 * extends bringing an element into view. When the element's model is a deferred entity, the
 * related member found through the context is brought into view first, and then the base behavior
 * runs for the original element.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class GraphCompositeEditor : GraphTemplateEditor
    {
        #region [Constructors]

        public GraphCompositeEditor(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        #endregion

        #region [Events, Handlers and Overridden Methods]

        protected override BaseTemplateEditorBinder OnGenerateBinder()
        {
            return new GraphCompositeEditorBinder(this);
        }

        public override void BringElementIntoView(object sender)
        {
            var target = sender as GraphObject;

            if (target == null)
                return;

            var model = target.Model as Entity;

            if (model != null && Helper.IsDeferred(model))
            {
                var member = model.GetRelativeMember(Context);

                if (member != null)
                {
                    // Recursive call on the related member; it returns at once if that member is
                    // not a GraphObject.
                    BringElementIntoView(member);
                }
            }

            base.BringElementIntoView(sender);
        }

        #endregion
    }


}
