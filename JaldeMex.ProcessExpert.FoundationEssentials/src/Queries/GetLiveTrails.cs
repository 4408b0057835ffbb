/*
 * Answers the live-trails query from the server context: Execute reads the root trails and the
 * server's current time, then packs them into a LiveTrailsResult the client can deserialize. Each
 * root keeps the context's key and is sent with a new, empty Children list. The context's second
 * output is discarded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts
{
    /// <summary>
    /// The live trails of the server (the operations running on it), as the client's notification panel shows them.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class GetLiveTrails : QueryInfo
    {
        public override Result Execute()
        {
            Context.GetLiveTrailsInfo(out var roots, out _, out var serverTime);
            // IsSuccess is always true here and LiveTrailsMaxLength is set to int.MaxValue.
            return new LiveTrailsResult
            {
                IsSuccess = true,
                LiveTrailsMaxLength = int.MaxValue,
                CurrentDateAndTimeInServer = serverTime,
                RootLiveTrails = roots.ToDictionary(p => p.Key, p => new RootLiveTrailData { LiveTrail = p.Value.LiveTrail, Children = new List<LiveTrail>() })
            };
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class LiveTrailsResult : Result
    {
        /// <summary>
        /// DataContractSerializer sends only members marked DataMember, so a new property needs the
        /// attribute to reach the client.
        /// </summary>
        [DataMember]
        public int LiveTrailsMaxLength { get; set; }

        [DataMember]
        public DateTime CurrentDateAndTimeInServer { get; set; }

        [DataMember]
        public Dictionary<long, RootLiveTrailData> RootLiveTrails { get; set; }
    }

    /// <summary>A root trail with the trails of its steps.</summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.FoundationEssentials.DataContracts")]
    public class RootLiveTrailData
    {
        [DataMember]
        public LiveTrail LiveTrail { get; set; }

        [DataMember]
        public List<LiveTrail> Children { get; set; }
    }
}
