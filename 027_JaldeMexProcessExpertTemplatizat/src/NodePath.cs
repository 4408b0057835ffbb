/*
 * Pairs a Node with a path string as a plain serializable object, with public get and set, no
 * change notification and no validation, so a null for either is stored as is.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace JaldeMex.ProcessExpert.Templatization
{
        [DataContract(Name = "NodePath", Namespace = "JaldeMex.ProcessExpert.Templatization")]
        public class NodePath
        {
                private Node _node;
                private string _path;

                #region Public Properties

                [DataMember(Name = "Node")]
                public Node Node
                {
                        get { return _node; }
                        set { _node = value; }
                }

                [DataMember(Name = "Path")]
                public string Path
                {
                        get { return _path; }
                        set { _path = value; }
                }

                #endregion
        }
}
