/*
 * Trigger arguments derived from CommandTriggerArgs that carry the source facets, a target facet,
 * the target container both as an object and as a key, the source container key, the project key
 * and an IsDropAfter flag. All seven are serialized data members, with no checks between them.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Project.Commands
{
  [DataContract(Name = "MoveFacetArgs", Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
  public class MoveFacetArgs : CommandTriggerArgs
  {
    /// <summary>
    /// A list of source facets, whereas the target is a single facet. It is null until assigned.
    /// </summary>
    private List<ProjectFacet> _sourcefacets;
    [DataMember(Name = "SourceFacets")]
    public List<ProjectFacet> SourceFacets
    {
      get
      {
        return _sourcefacets;
      }
      set
      {
        _sourcefacets = value;
      }
    }

    private ProjectFacet _targetfacet;
    [DataMember(Name = "TargetFacet")]
    public ProjectFacet TargetFacet
    {
      get
      {
        return _targetfacet;
      }
      set
      {
        _targetfacet = value;
      }
    }

    /// <summary>
    /// The target container appears twice, as this Container object and as TargetContainerKey
    /// below. Nothing here keeps the two in step, so code setting one has to set the other.
    /// </summary>
    private Container _targetcontainer;
    [DataMember(Name = "TargetContainer")]
    public Container TargetContainer
    {
      get
      {
        return _targetcontainer;
      }
      set
      {
        _targetcontainer = value;
      }
    }

    private long _targetcontainerkey;
    [DataMember(Name = "TargetContainerKey")]
    public long TargetContainerKey
    {
      get
      {
        return _targetcontainerkey;
      }
      set
      {
        _targetcontainerkey = value;
      }
    }

    /// <summary>
    /// Only a key is kept for the source side; there is no Container object for it.
    /// </summary>
    private long _sourcecontainerkey;
    [DataMember(Name = "SourceContainerKey")]
    public long SourceContainerKey
    {
      get
      {
        return _sourcecontainerkey;
      }
      set
      {
        _sourcecontainerkey = value;
      }
    }

    private long _projectkey;
    [DataMember(Name = "ProjectKey")]
    public long ProjectKey
    {
      get
      {
        return _projectkey;
      }
      set
      {
        _projectkey = value;
      }
    }

    /// <summary>
    /// Defaults to false when unset or absent from the serialized data.
    /// </summary>
    private bool _isdropafter;
    [DataMember(Name = "IsDropAfter")]
    public bool IsDropAfter
    {
      get
      {
        return _isdropafter;
      }
      set
      {
        _isdropafter = value;
      }
    }
  }
}
