// Stand-in for the supervision station's deployment agent (a station of the supervision system,
// which can't be had here): a station keeps, per address, what it is sent (deployed projects,
// changes, re-deploys) and answers its status from that. Nothing runs.
using System.Collections.Generic;

namespace CallenixStation
{
    public class Station
    {
        private static readonly Dictionary<string, Station> stations = new Dictionary<string, Station>();

        public string Address { get; private set; }
        public List<string> Deployed { get; } = new List<string>();
        public List<string> Changes { get; } = new List<string>();
        public bool Running { get; set; }

        public static Station At(string address)
        {
            lock (stations)
            {
                Station station;
                if (!stations.TryGetValue(address ?? string.Empty, out station))
                {
                    stations[address ?? string.Empty] = station = new Station { Address = address };
                }
                return station;
            }
        }
    }
}
