using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Arguments for initialising a view frame: a system name, a root object and a free-form extras
    /// bag.
    /// </summary>
    public class InitViewFrameArgs
    {
        #region Fields (1)

        /// <summary>
        /// Created once per instance; callers add entries through AdditionalArgs, since only the
        /// getter is exposed.
        /// </summary>
        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// Initializes a new instance of the <see cref="InitViewFrameArgs"/> class.
        /// </summary>
        /// <param name="system">The system.</param>
        /// <param name="root">The root.</param>
        public InitViewFrameArgs(string system, object root)
        {
            System = system;
            Root = root;
        }
        #endregion Constructors

        #region Properties (3)

        /// <summary>
        /// Gets or sets the system.
        /// </summary>
        /// <value>The system.</value>
        public String System { get; set; }

        /// <summary>
        /// Gets or sets the root.
        /// </summary>
        /// <value>The root.</value>
        public Object Root { get; set; }

        /// <summary>
        /// Gets the additional args.
        /// </summary>
        /// <value>The additional args.</value>
        public Dictionary<String, Object> AdditionalArgs
        {
            get { return extras; }
        }

        #endregion Properties
    }
}
