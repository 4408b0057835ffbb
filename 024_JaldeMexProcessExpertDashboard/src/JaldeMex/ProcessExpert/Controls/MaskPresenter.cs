namespace JaldeMex.ProcessExpert.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Shapes;

    /// <summary>
    /// A Content Control class for MaskPresenter
    /// </summary>
    public class MaskPresenter : ContentControl
    {
        /// <summary>
        /// The method overrides the Content Changed event
        /// </summary>
        /// <param name="oldContent">Old content object</param>
        /// <param name="newContent">New Content object</param>
        protected override void OnContentChanged(object oldContent, object newContent)
        {
            // Only Shape content is affected; other content is left as is.
            Shape presentedElement = newContent as Shape;

            // Setting Tag opts out. Otherwise the shape's Fill follows this control's Foreground.
            if (presentedElement != null && this.Tag == null)
            {
                presentedElement.SetBinding(Shape.FillProperty, new Binding("Foreground") { Source = this });
            }
        }
    }
}
