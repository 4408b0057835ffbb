/*
 * One entry in the list that GetSupportedProjectsData declares as its result. It pairs a display
 * name with a project key and a project facet key, all plain fields with no checks.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Project
{
    [DataContract(Name="SupportedProjectInfo",Namespace="JaldeMex.ProcessExpert.Project")]
    public class SupportedProjectInfo
    {
        /// <summary>
        /// May be null after deserialization if the sender left it out.
        /// </summary>
        string _displayname;
        long _projectkey;
        long _projectfacetkey;

    
        [DataMember(Name="DisplayName")]
        public string DisplayName
        {
            get { return _displayname; }
            set { _displayname = value; }
        }
    
        [DataMember(Name="ProjectKey")]
        public long ProjectKey
        {
            get { return _projectkey; }
            set { _projectkey = value; }
        }
    
        [DataMember(Name="ProjectFacetKey")]
        public long ProjectFacetKey
        {
            get { return _projectfacetkey; }
            set { _projectfacetkey = value; }
        }
    }
}
