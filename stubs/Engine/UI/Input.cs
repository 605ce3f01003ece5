// Stand-in for Unity's input: UnityEngine.Input, KeyCode and UnityEngine.InputSystem's Mouse, fed by the
// typed commands `key`, `click` and `mouse`.
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323
    }

    /// <summary>A pressed key is down (GetKeyDown, GetKey, anyKeyDown) during the next frame only.</summary>
    public static class Input
    {
        private static HashSet<KeyCode> _pressed = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _down = new HashSet<KeyCode>();

        public static bool anyKeyDown => _down.Count > 0;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) => _down.Contains(key);

        public static bool GetKeyDown(KeyCode key) => _down.Contains(key);

        internal static void Press(KeyCode key)
        {
            _pressed.Add(key);
        }

        /// <summary>Player.BeforeFrame: the keys pressed since the last frame go down.</summary>
        internal static void BeginFrame()
        {
            (_down, _pressed) = (_pressed, _down);
            _pressed.Clear();
        }

        /// <summary>Player.AfterFrame: they come up again.</summary>
        internal static void EndFrame()
        {
            _down.Clear();
        }

        /// <summary>Forgets pressed keys and the mouse position (for Player.Reset).</summary>
        internal static void Clear()
        {
            _pressed.Clear();
            _down.Clear();
            mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();

        public ButtonControl leftButton { get; } = new ButtonControl(KeyCode.Mouse0);
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        private readonly KeyCode _key;

        internal ButtonControl(KeyCode key)
        {
            _key = key;
        }

        public bool wasPressedThisFrame => Input.GetKeyDown(_key);
    }
}
