using JaldeMex.ProcessExpert.Templatization.Commands;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// Represents the <see cref="CloseIncludeProject"/> class to close the current include project.
    /// </summary>
    [DataContract(Name = "CloseIncludeProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class CloseIncludeProject : Command
    {
        #region Injected Properties

        /// <summary>
        /// Represents identifier for the current close command.
        /// </summary>
        private string _identifier;

        /// <summary>
        /// Represents the identifier for the current close command.
        /// </summary>
        [DataMember(Name = "Identifier")]
        public string Identifier
        {
            get
            {
                // Null until set; no format is enforced here.
                return _identifier;
            }
            set
            {
                // Stored as given with no validation.
                _identifier = value;
            }
        }
        #endregion
    }
}
