using System;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.Solver
{
    #region DocumentLinkElement
    /// <summary>
    /// Describes solver document-link (CR or URL)
    /// </summary>
    public abstract class DocumentLinkElement : Struct
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DocumentLinkElement"/> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        protected DocumentLinkElement(string identifier)
        {
            // Identifier is set before any parameter is added, so it is already available when
            // AddParameter runs for the name parameter.
            Identifier = identifier;
            // Every link kind gets a "Name" parameter here in the base constructor, so derived
            // constructors add theirs after it and must not add another "Name".
            NameParameter = new Parameter("Name", CanonicalType.None);
            AddParameter(NameParameter);
        }

        /// <summary>
        /// Returns the document link element type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "Ok to suppress.")]
        [SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:SyntaxException", Justification = "StyleCop does not support c#6 ?. syntax")]
        public string Type
        {
            get
            {
                // Uses the runtime type, so a CrDocumentElement reports its own full type name
                // rather than DocumentLinkElement; renaming or moving a derived class changes this
                // value.
                return GetType().FullName;
            }
        }
        
        /// <summary>
        /// Gets the name parameter.
        /// </summary>
        /// <value>
        /// The name parameter.
        /// </value>
        public Parameter NameParameter { get; }
    }
    #endregion
}
