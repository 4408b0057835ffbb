// Stand-in for the controller runtime of a station (the control engine that the topology's
// execution service starts, stops, synchronizes and edits online; it can't be had here): an engine
// per address keeps what it is sent (starts and stops, sections imported, sections opened, backups,
// the application password, the safety lock and mode) and answers its status from that. Nothing runs.
using System.Collections.Generic;

namespace ControlRuntime
{
    public class Engine
    {
        private static readonly Dictionary<string, Engine> engines = new Dictionary<string, Engine>();

        public string Address { get; private set; }
        public bool Running { get; set; }
        public List<string> ImportedSections { get; } = new List<string>();
        public List<string> OpenedSections { get; } = new List<string>();
        public List<string> Sent { get; } = new List<string>();
        public string Password { get; set; }
        public bool SafetyLocked { get; set; }
        public bool SafetyMode { get; set; }

        public static Engine At(string address)
        {
            lock (engines)
            {
                Engine engine;
                if (!engines.TryGetValue(address ?? string.Empty, out engine))
                {
                    engines[address ?? string.Empty] = engine = new Engine { Address = address };
                }
                return engine;
            }
        }
    }
}
