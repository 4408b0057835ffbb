/*
 * A data contract naming one server hot fix by a name and a description string. Both properties
 * store values unchanged and start null, and nothing here requires the name to be unique or
 * non-empty.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Core.DataObjects
{
    [DataContract(Name = "ServerHotFixDetails", Namespace = "JaldeMex.ProcessExpert.Core.DataObjects")]
    public partial class ServerHotFixDetails
    {
        private string _name;
        private string _description;
        [DataMember(Name = "Name")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [DataMember(Name = "Description")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }
    }
}
