using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Repository
{
    public abstract partial class Content
    {
        [Persistent]
        private string description;

        /// <summary>
        /// The text saved with the content's version (include projects keep what was said on
        /// saving them, with the date and time).
        /// </summary>
        public string Description
        {
            get { return this.description; }
            set { var old = this.description; this.description = value; this.OnModified("Description", value, old); }
        }
    }
}
