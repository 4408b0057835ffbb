/*
 * Tree node that shows one base template at a place in the catalog; all of its display properties
 * read from that template. Its checked flag is kept apart from the template's, and a user change
 * makes the template recompute whether any of its references is checked, then refreshes the parent
 * folder. CheckByLogic is the path the template uses to push its state back onto references.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class CatalogReferenceViewModel : CatalogHierarchyViewModel
    {
        bool isReferenceChecked;

        public CatalogBaseTemplateViewModel BaseTemplate { get; set; }

        public override bool IsChecked {
            get => isReferenceChecked;
            set => CheckByUser(value);
        }

        public override string NameToShow => BaseTemplate.NameToShow;

        public override string Type => BaseTemplate.Type;

        public override string Version => BaseTemplate.Version;
        public override string TemplateState => BaseTemplate.TemplateState;
        public override string Description => BaseTemplate.Description;
        public override string Used => BaseTemplate.Used;

        public override GraphicDesign GraphicDesign => ReferenceDesign;
        private static readonly GraphicDesign ReferenceDesign =
            new GraphicDesign(typeof(CatalogReferenceViewModel), typeof(CatalogReferenceViewModel), "TwsCompositeAppDesign");

        public CatalogReferenceViewModel(CatalogBaseTemplateViewModel template, CatalogViewModel export) : base(export)
        {
            BaseTemplate = template;
            // Registers with the template so that later template check changes reach this node.
            BaseTemplate.AddReference(this);
        }

        public override void CheckByUser(bool value, params object[] args)
        {
            if (isReferenceChecked == value) return;

            isReferenceChecked = value;
            // Example: a template has references A and B, both unchecked; the user checks A, the
            // template becomes checked, and since A is passed as sender, B stays unchecked.
            BaseTemplate.OnReferenceCheckChange(this);
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged(nameof(IsChecked));
        }

        public override void CheckByLogic(bool value)
        {
            // No equality guard and no call back to the template, so a state pushed by the
            // template can't loop back into it.
            isReferenceChecked = value;
            UpdateOuterHierarchy();
            RaiseViewModelPropertyChanged(nameof(IsChecked));
        }
    }
}
