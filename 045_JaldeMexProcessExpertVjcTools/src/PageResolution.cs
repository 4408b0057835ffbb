using System.Diagnostics.CodeAnalysis;
using GraphicsBuilder;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// The different resolutions a page can support
    /// </summary>
    public enum PageResolution : short
    {
        /// <summary>
        /// Default page configuration for a project – the page resolution specified in the project properties.
        /// </summary>
        Default = 0,

        /// <summary>
        /// VGA (640x480 pixels)
        /// </summary>
        Vga = 1,

        /// <summary>
        /// SVGA (800x600 pixels)
        /// </summary>
        SVga = 2,

        /// <summary>
        /// XGA (1024x768 pixels)
        /// </summary>
        Xga = 3,

        /// <summary>
        /// SXGA (1280x1024 pixels)
        /// </summary>
        SXga = 4,

        /// <summary>
        /// User Defined – a resolution defined in the project properties.
        /// </summary>
        User = 5,

        /// <summary>
        /// 1920 x 1200
        /// </summary>
        WuXga = 6,

        /// <summary>
        /// 1920 x 1080
        /// </summary>
        Hd1080 = 7,
    }
}
