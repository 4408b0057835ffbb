// Live trails: the operations running on the server now (one per invocation, with its state and
// the machine it runs on), as the console reads them to tell whether the server is busy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;

namespace JaldeMex.ProcessExpert.Data
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Data")]
    public class LiveTrail : FoundationEssentials.ClientNotification.NotificationItemBase
    {
        [DataMember]
        public long Sequence { get; set; }

        /// <summary>The trail this one belongs to, or -1 for a root trail.</summary>
        [DataMember]
        public long Parent { get; set; }

        [DataMember]
        public Guid InvocationId { get; set; }

        [DataMember]
        public string MachineName { get; set; }

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public TrailState State { get; set; }

        [DataMember]
        public DateTime Time { get; set; }

        // What the client's notification panel shows of the trail.
        [DataMember]
        public DateTime StartTimestamp { get; set; }

        [DataMember]
        public DateTime EndTimestamp { get; set; }

        [DataMember]
        public string User { get; set; }

        [DataMember]
        public string OwnerId { get; set; }

        [DataMember]
        public string System { get; set; }

        [DataMember]
        public string Domain { get; set; }

        [DataMember]
        public string Action { get; set; }

        [DataMember]
        public string Entity { get; set; }

        [DataMember]
        public string EntityType { get; set; }

        [DataMember]
        public string Attribute { get; set; }

        [DataMember]
        public string OldValue { get; set; }

        [DataMember]
        public string NewValue { get; set; }

        [DataMember]
        public TrailSeverity Severity { get; set; }

        [DataMember]
        public string Progress { get; set; }

        [DataMember]
        public bool LongOperation { get; set; }

        [DataMember]
        public bool DisableLongOperation { get; set; }

        [DataMember]
        public int TerminalSessionID { get; set; }

        [DataMember]
        public Guid ClientInvocationId { get; set; }
    }

    /// <summary>A root trail with the last state of its operation.</summary>
    public class RootLiveTrail
    {
        public LiveTrail LiveTrail { get; set; }
    }

    public partial class Context
    {
        private static readonly Dictionary<long, RootLiveTrail> LiveTrails = new Dictionary<long, RootLiveTrail>();
        private static long liveTrailSequence;

        /// <summary>
        /// Starts the root trail of an operation running on this machine for the invocation.
        /// </summary>
        public static LiveTrail StartLiveTrail(Guid invocationId, string message)
        {
            var trail = new LiveTrail
            {
                Sequence = Interlocked.Increment(ref liveTrailSequence),
                Parent = -1,
                InvocationId = invocationId,
                MachineName = System.Net.Dns.GetHostName(),
                Message = message,
                State = TrailState.Running,
                Time = DateTime.UtcNow
            };
            trail.StartTimestamp = trail.Time;
            lock (LiveTrails)
            {
                LiveTrails[trail.Sequence] = new RootLiveTrail { LiveTrail = trail };
            }

            return trail;
        }

        /// <summary>Records the state an operation reached (its end, say).</summary>
        public static void UpdateLiveTrail(LiveTrail trail, TrailState state)
        {
            lock (LiveTrails)
            {
                trail.State = state;
                trail.Time = trail.EndTimestamp = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// The root trails by sequence, how many of them are still running, and the server's time.
        /// </summary>
        public static void GetLiveTrailsInfo(out Dictionary<long, RootLiveTrail> rootLiveTrails, out int runningCount, out DateTime serverTime)
        {
            lock (LiveTrails)
            {
                rootLiveTrails = LiveTrails.ToDictionary(p => p.Key, p => new RootLiveTrail { LiveTrail = p.Value.LiveTrail });
                runningCount = rootLiveTrails.Values.Count(r => r.LiveTrail.State == TrailState.Running);
            }

            serverTime = DateTime.UtcNow;
        }
    }
}
