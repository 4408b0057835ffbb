/*
 * TemplateEditorControl subtype with no added members or behaviour.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class FacetEditorControl : TemplateEditorControl
    {
        public FacetEditorControl()
        {

        }
    }
}
