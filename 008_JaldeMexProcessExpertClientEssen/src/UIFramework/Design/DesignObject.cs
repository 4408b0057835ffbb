namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design
{
    /// <summary>
    /// A designed object is defined when you try to design an object in xaml throught a view model with originals text and icons
    /// </summary>
    public class DesignObject : IDesignedObject
    {
        /// <summary>
        /// Gets or sets the design of the graphical entity.
        /// </summary>
        /// <value>The design.</value>
        public GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// Gets or sets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public IViewFrame Frame { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DesignObject" /> class.
        /// </summary>
        /// <param name="frame">
        /// The frame.
        /// </param>
        /// <param name="design">
        /// The design.
        /// </param>
        public DesignObject(IViewFrame frame, GraphicDesign design)
        {
            // Frame can only be set here, but the design can be replaced later through its public
            // setter.
            this.Frame = frame;
            this.GraphicDesign = design;
        }
    }
}
