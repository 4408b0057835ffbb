/*
 * A cachable object that exposes a string Identifier and a RuleType named Always. Both are
 * read-only, and each has a DataMember name that matches its property.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Core.Enums;
using ICachable = JaldeMex.ProcessExpert.CachingBase.ICachable;

namespace JaldeMex.ProcessExpert.Templatization
{
    [ServiceContract(Name = "IRuleable")]
    public interface IRuleable : ICachable
    {
        [DataMember( Name = "Identifier" )]
        String Identifier { get; }

        [DataMember( Name = "Always" )]
        RuleType Always { get; }
    }
}
