namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.CanvasFoundation.UI;

    /// <summary>
    /// Class GraphNodeWithHeaderControl
    /// </summary>
    public class GraphNodeWithHeaderControl : GraphNodeControl
    {
        #region Properties

        /// <summary>
        /// Gets or sets the item style selector.
        /// </summary>
        /// <value>The item style selector.</value>
        public StyleSelector ItemContainerStyleSelector
        {
            get
            {
                return (StyleSelector)this.GetValue(ItemContainerStyleSelectorProperty);
            }

            set
            {
                this.SetValue(ItemContainerStyleSelectorProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the item template.
        /// </summary>
        /// <value>The item template.</value>
        public DataTemplate ItemTemplate
        {
            get
            {
                return (DataTemplate)this.GetValue(ItemTemplateProperty);
            }

            set
            {
                this.SetValue(ItemTemplateProperty, value);
            }
        }

        #endregion Properties

        #region DependencyProperties

        /// <summary>
        /// The item template property
        /// </summary>
        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register("ItemTemplate", 
                                                                        typeof(DataTemplate), 
                                                                        typeof(GraphNodeWithHeaderControl), 
                                                                        new UIPropertyMetadata(null));

        /// <summary>
        /// The item container style selector property
        /// </summary>
        public static readonly DependencyProperty ItemContainerStyleSelectorProperty = DependencyProperty.Register("ItemContainerStyleSelector", 
                                                                        typeof(StyleSelector),
                                                                        typeof(GraphNodeWithHeaderControl), 
                                                                        new UIPropertyMetadata(null));

        #endregion DependencyProperties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphNodeWithHeaderControl"/> class.
        /// </summary>
        /// <param name="graph">The graph.</param>
        public GraphNodeWithHeaderControl( YBaseGraph graph )
            : base( graph )
        {
            // Style key picks the header node style; subclasses replace it, as IncludeNodeControl
            // does.
            StyleKey = "SxGraphNodeWithHeader";
        }

        #endregion Constructor
        
    }
}
