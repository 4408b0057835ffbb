using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Commands
{
    /// <summary>
    /// A key of a keyboard gesture. Values are those of the WPF keys of the same name, so a WPF key
    /// converts by cast or by name; the aliases name the keys the explorer reacts to.
    /// </summary>
    public enum KeyData
    {
        None = 0,
        Enter = 6,
        Return = 6,
        End = 21,
        CtrlEnd = 21,
        Right = 25,
        RightKeyPressed = 25,
        ArrowRight = 25,
        Delete = 32,
        D0 = 34, D1 = 35, D2 = 36, D3 = 37, D4 = 38, D5 = 39, D6 = 40, D7 = 41, D8 = 42, D9 = 43,
        A = 44, B = 45, C = 46, D = 47, E = 48, F = 49, G = 50, H = 51, I = 52, J = 53, K = 54, L = 55, M = 56,
        N = 57, O = 58, P = 59, Q = 60, R = 61, S = 62, T = 63, U = 64, V = 65, W = 66, X = 67, Y = 68, Z = 69,
        Apps = 71,
        Add = 85,
        PlusKey = 85,
        Subtract = 87,
        MinusKey = 87,
        F1 = 90, F2 = 91, F3 = 92, F4 = 93, F5 = 94, F6 = 95, F7 = 96, F8 = 97, F9 = 98, F10 = 99, F11 = 100, F12 = 101,
        OemPlus = 141,
        OemMinus = 143,
        OemTilde = 146,
        // the key that shows an item's tool tip: no WPF key has this value
        ToolTip = 1000
    }

    /// <summary>
    /// Modifier keys of a gesture; values and names as WPF's, so they convert by name.
    /// </summary>
    [Flags]
    public enum ModifierKeys
    {
        None = 0,
        Alt = 1,
        Control = 2,
        Ctrl = Control,
        Shift = 4,
        Windows = 8
    }

    /// <summary>
    /// A keyboard gesture: the keys pressed in sequence, with the modifiers held.
    /// </summary>
    [Serializable]
    public class KeyInputGesture
    {
        public KeyInputGesture(params KeyData[] keys)
        {
            this.Keys = new List<KeyData>(keys ?? new KeyData[0]);
        }

        public IList<KeyData> Keys { get; private set; }

        public ModifierKeys Modifiers { get; set; }

        public override string ToString()
        {
            var parts = Enum.GetValues(typeof(ModifierKeys)).Cast<ModifierKeys>().Distinct()
                .Where(m => m != ModifierKeys.None && (this.Modifiers & m) == m)
                .Select(m => m == ModifierKeys.Control ? "Ctrl" : m.ToString())
                .Concat(this.Keys.Select(k => k.ToString()));
            return string.Join("+", parts);
        }
    }

    /// <summary>
    /// Binds a command class to a keyboard gesture.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class KeyInputGestureBindingAttribute : Attribute
    {
        public KeyInputGestureBindingAttribute(params KeyData[] keys)
            : this(ModifierKeys.None, keys)
        {
        }

        public KeyInputGestureBindingAttribute(ModifierKeys modifiers, params KeyData[] keys)
        {
            this.Gesture = new KeyInputGesture(keys) { Modifiers = modifiers };
        }

        public KeyInputGesture Gesture { get; private set; }
    }

    /// <summary>
    /// A client command that stands for a server command (InnerCommand) the server initializes.
    /// </summary>
    public interface IWellKnownCommandHolder
    {
        UserCommand InnerCommand { get; set; }
    }
}
