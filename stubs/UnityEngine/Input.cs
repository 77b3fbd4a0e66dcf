// Stand-in for the Unity engine (not the engine itself): keys, axes and joysticks as the host
// sets them (EngineHost).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The engine's key numbers; gamepad n's buttons start at 330 + 20 n.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        AltGr = 313,
        JoystickButton0 = 330,
        Joystick1Button0 = 350,
        Joystick2Button0 = 370
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static string[] Joysticks = new string[0];

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return Up.Contains(key); }

        public static float GetAxis(string axisName) { return Axes.TryGetValue(axisName, out float value) ? value : 0f; }

        public static string[] GetJoystickNames() { return (string[])Joysticks.Clone(); }
    }
}
