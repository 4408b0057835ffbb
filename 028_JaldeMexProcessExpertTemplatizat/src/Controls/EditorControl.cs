/*
 * Content control exposing Title, Description and Icon as dependency properties that a template
 * can bind to; it has no other logic.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    public class EditorControl : ContentControl
    {
        /// <summary>
        /// Title and Description default to an empty string and Icon, a Geometry, defaults to null,
        /// so bound templates show no text and no icon until these are set.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(EditorControl), new UIPropertyMetadata(string.Empty));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(Geometry), typeof(EditorControl), new UIPropertyMetadata(null));

        public static readonly DependencyProperty DescriptionProperty =
            DependencyProperty.Register("Description", typeof(string), typeof(EditorControl), new UIPropertyMetadata(string.Empty));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Description
        {
            get { return (string)GetValue(DescriptionProperty); }
            set { SetValue(DescriptionProperty, value); }
        }

        /// <summary>
        /// Icon holds vector geometry rather than an image source.
        /// </summary>
        public Geometry Icon
        {
            get { return (Geometry)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
