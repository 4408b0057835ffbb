namespace JaldeMex.ProcessExpert.Solver
{
    /// <summary>
    /// Defines the participant element which can be an expanded functio or a variable placed on an offpage connector.
    /// </summary>
    public abstract class ParticipantElement : Struct
    {
        /// <summary>
        /// Initializes a new instance of the ParticipantElement class.
        /// </summary>
        /// <param name="identifier">Identifier of element (A-Z, a-z, 0-9 and _).</param>
        protected ParticipantElement(string identifier)
        {
            // Identifiers are limited to A-Z, a-z, 0-9 and '_', which keeps '|' free as the path
            // separator.
            this.Identifier = identifier;
        }

        /// <summary>
        /// Gets the Class name of the participant.
        /// </summary>
        public abstract string ClassName { get; }

        /// <summary>
        /// Gets or sets the position of this instance.
        /// </summary>
        /// <value>Position string will be(x, y) eg( 1., 100.),</value>
        public string Position { get; set; }

        /// <summary>
        /// Gets the Type of ParticipantElement.
        /// </summary>
        public abstract string Type { get; }
    }
}
