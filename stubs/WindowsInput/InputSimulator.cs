// Stand-in for the WindowsInput library's InputSimulator (synthesised keyboard input). This
// machine has no keyboard input queue to feed, so each simulated key press is kept, in order, in
// the record of keys sent.
namespace WindowsInput
{
    using System.Collections.Generic;

    public enum VirtualKeyCode
    {
        RETURN = 0x0D,
        LEFT = 0x25
    }

    public static class InputSimulator
    {
        private static readonly List<VirtualKeyCode> Sent = new List<VirtualKeyCode>();

        /// <summary>
        /// A key press: the key goes down and up once.
        /// </summary>
        public static void SimulateKeyPress(VirtualKeyCode keyCode)
        {
            lock (Sent)
            {
                Sent.Add(keyCode);
            }
        }
    }
}
