/*
 * Holds the path, page number and bookmark of a document link on an instance, each as a string.
 * The constructor leaves them unset. SyncValues fills them from the solver item: first the base
 * class copies the name, then this class reads the three parameters. The setters are private, and
 * within this class only SyncValues assigns them. Each setter records a change only on a real
 * difference.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Instantiation
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
    public class InstanceCrDocument : InstanceDocumentLink
    {
        [Persistent]
        private string _path;

        [Persistent]
        private string _pageNumber;

        [Persistent]
        private string _bookmark;

        /// <summary>
        /// All setup happens in the base constructor; values appear only after SyncValues.
        /// </summary>
        public InstanceCrDocument(SolverItem item, Instance instance)
            : base(item, instance)
        {

        }

        [Persistent]
        [DataMember]
        public string Path
        {
            get { return _path; }
            private set
            {
                // Equal strings produce no change record, so a repeated sync with unchanged values
                // is silent.
                if (_path != value)
                {
                    var oldValue = _path;
                    _path = value;
                    OnModified("Path", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        public override void SyncValues(SolverItem item)
        {
            // The base call comes first so Name is synced along with these fields.
            base.SyncValues(item);
            // The item must be a CrDocumentElement, otherwise this cast throws.
            var instance = (CrDocumentElement)item;
            Path = instance.PathParameter.GetStringValue();
            PageNumber = instance.PageNumberParameter.GetStringValue();
            Bookmark = instance.BookmarkParameter.GetStringValue();
        }

        [DataMember]
        [Persistent]
        public string PageNumber
        {
            get { return _pageNumber; }
            private set
            {
                if (_pageNumber != value)
                {
                    var oldValue = _pageNumber;
                    _pageNumber = value;
                    OnModified("PageNumber", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string Bookmark
        {
            get { return _bookmark; }
            private set
            {
                if (_bookmark != value)
                {
                    var oldValue = _bookmark;
                    _bookmark = value;
                    OnModified("Bookmark", value, oldValue, updatingDerivedProperty: true);
                }
            }
        }

    }
}
