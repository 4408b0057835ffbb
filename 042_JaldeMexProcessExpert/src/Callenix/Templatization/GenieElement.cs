using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Constituent for one graphic symbol. Type stores "catalog/library/genie", and the parameter
    /// list is kept in genieParameters.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class GenieElement : VjcConstituent
    {
        /// <summary>
        /// This is the backing store for GenieParameters. It is persisted and serialized under that
        /// name.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "GenieParameters")]
        [JaldeMex.ProcessExpert.Data.Attribute.Persistent()]
        [System.Diagnostics.DebuggerBrowsableAttribute(System.Diagnostics.DebuggerBrowsableState.Never)]
        private JaldeMex.ProcessExpert.Data.References<GenieParameter> genieParameters;

        /// <summary>
        ///   Gets or sets the catalog.
        /// </summary>
        /// <value>
        /// The catalog.
        /// </value>
        public string Catalog
        {
            // Reads the first slash-separated segment of Type. This fails if Type is null.
            get { return this.Type.Split('/')[0]; }
            set { this.UpdateType(value, null, null); }
        }

        /// <summary>
        /// Always true, so this element can be hidden by a filter.
        /// </summary>
        public override bool CanHideOnFilter
        {
            get { return true; }
        }

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieElement"/> class.
        /// </summary>
        public GenieElement()
            : base()
        {
            // After construction genieParameters is always a non-null References wrapper.
            if (this.genieParameters == null)
            {
                this.GenieParameters = new List<GenieParameter>();
            }
            else
            {
                this.GenieParameters = this.genieParameters;
            }
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Deals with stamping.
        /// </summary>
        public override void Loaded()
        {
            // Rebuilds the wrapper after load so genieParameters is bound to this owner and is never null.
            base.Loaded();
            if (this.genieParameters == null)
            {
                this.GenieParameters = new List<GenieParameter>();
            }
            else
            {
                this.GenieParameters = this.genieParameters;
            }
        }

        /// <summary>
        /// Evicts every parameter first, then the element itself.
        /// </summary>
        public override void Evict()
        {
            if (this.genieParameters != null)
            {
                foreach (var gp in this.genieParameters)
                {
                    gp.Evict();
                }
            }

            base.Evict();
        }

        /// <summary>
        ///   Gets or sets the library.
        /// </summary>
        /// <value>
        /// The library.
        /// </value>
        public string Library
        {
            // Reads the second segment. Type needs at least one '/' or indexing fails.
            get { return this.Type.Split('/')[1]; }
            set { this.UpdateType(null, value, null); }
        }

        /// <summary>
        ///   Gets or sets the Genie.
        /// </summary>
        /// <value>
        /// The Genie Definition.
        /// </value>
        public string Genie
        {
            // Reads the third segment. Type needs two '/' separators.
            get { return this.Type.Split('/')[2]; }
            set { this.UpdateType(null, null, value); }
        }

        /// <summary>
        /// Updates Type Combined from catalog, library and genie
        /// </summary>
        /// <param name="catalog">The catalog guid.</param>
        /// <param name="library">The genie library guid.</param>
        /// <param name="genie">The genie.</param>
        private void UpdateType(string catalog, string library, string genie)
        {
            string[] split = (this.Type ?? string.Empty).Split('/');
            this.Type = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}", catalog ?? (split.Length > 0 ? split[0] : string.Empty), library ?? (split.Length > 1 ? split[1] : string.Empty), genie ?? (split.Length > 2 ? split[2] : string.Empty));
        }

        #endregion methods

        #region properties

        /// <summary>
        /// Gets the GenieParameters
        /// </summary>
        [JaldeMex.ProcessExpert.Data.Attribute.ExposeAsReadOnly()]
        [JaldeMex.ProcessExpert.Data.Attribute.Persistent()]
        public System.Collections.Generic.IList<JaldeMex.ProcessExpert.Vjc.Templatization.GenieParameter> GenieParameters
        {
            get
            {
                // Returns a read-only view over genieParameters. Callers add or remove parameters through the
                // methods of this class.
                return new System.Collections.ObjectModel.ReadOnlyCollection<JaldeMex.ProcessExpert.Vjc.Templatization.GenieParameter>(this.genieParameters);
            }
            private set
            {
                // Reference comparison: assigning the same list is a no-op and raises no
                // modification.
                if (this.genieParameters != value)
                {
                    System.Collections.Generic.IList<JaldeMex.ProcessExpert.Vjc.Templatization.GenieParameter> old = this.genieParameters;
                    // Wraps the list in a References owned by this element under the name
                    // "GenieParameters", then reports the change.
                    this.genieParameters = new JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Vjc.Templatization.GenieParameter>(value, this, "GenieParameters", false);
                    // BEGIN Custom Property Property Changed code
                    this.OnModified("GenieParameters", value, old, true);
                    // END Custom Property Property Changed code
                }
            }
        }

        #endregion properties

        #region serialization

        /// <summary>
        /// Deserializes this instance from a specified reader.
        /// </summary>
        /// <param name="reader">The reader from which to deserialize.</param>
        public override void Read(JaldeMex.ProcessExpert.Data.Externalization.IReader reader)
        {
            base.Read(reader);

            // BEGIN Custom Reader Property Read code
            var referenceList = reader.Read<System.Collections.Generic.IList<JaldeMex.ProcessExpert.Vjc.Templatization.GenieParameter>>("GenieParameters");
            // A missing list in the stream becomes empty, so genieParameters stays non-null.
            if (referenceList == null)
            {
                this.GenieParameters = new List<GenieParameter>();
            }
            else
            {
                this.GenieParameters = referenceList;
            }

            // END Custom Property Read code
        }

        /// <summary>
        /// Serializes this instance to the specified writer.
        /// </summary>
        /// <param name="writer">The writer to which to serialize.</param>
        public override void Write(JaldeMex.ProcessExpert.Data.Externalization.IWriter writer)
        {
            base.Write(writer);

            // When genieParameters is null, nothing is written and an empty list is installed instead.
            if (genieParameters == null)
            {
                this.GenieParameters = new List<GenieParameter>();
            }
            else
            {
                // BEGIN Custom Writer Property Write code
                writer.Write<System.Collections.Generic.IList<GenieParameter>>("GenieParameters", this.genieParameters);
                // END Custom Property Write code
            }
        }
        #endregion

        /// <summary>
        /// Clears Genie Parameter
        /// </summary>
        /// <param name="genieParameter">Genie parameter</param>
        public void ClearGenieParameter(GenieParameter genieParameter)
        {
            if (genieParameters != null)
            {
                // Removes only from the backing list, so no OnModified is raised here.
                genieParameters.Remove(genieParameter);
            }
        }

        /// <summary>
        /// Updates the variables.
        /// </summary>
        /// <param name="parameters">The original GenieParameters.</param>
        public void UpdateGenieParameters(List<GenieParameter> parameters)
        {
            // Replaces the whole list through the setter, which raises the modification.
            this.GenieParameters = parameters;
        }

        /// <summary>
        /// Adds GenieParameters
        /// </summary>
        /// <param name="parameter">the genieparameter to add.</param>
        public void AddGenieParameter(GenieParameter parameter)
        {
             // A null genieParameters is first replaced by an empty wrapper, so the add below always has a
             // list.
             if (this.genieParameters == null)
             {
                this.GenieParameters = new List<GenieParameter>();
                this.genieParameters.Add(parameter);
             }
             else
             {
                this.genieParameters.Add(parameter);
             }
        }

        /// <summary>
        /// Overrid to make sure tags like LS_VALVE_RKINT1 are used.
        /// </summary>
        /// <value>
        /// A value indicating whether the underscore is allowed (defaults to <see langword="true"/>).
        /// </value>
        public override bool IsUnderscoreAllowed
        {
            // Always true, so generated tag names may keep underscores.
            get
            {
                return true;
            }
        }
    }
}
