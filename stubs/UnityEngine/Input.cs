// Stand-in for the Unity engine's Input and KeyCode (not the real engine): a button or key is
// down for the one frame after the host's Engine.Press; a button name the host never set up
// (Engine.SetupButton) throws ArgumentException, as Unity does for a name missing from its input settings.
using System;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public static class Input
    {
        public static bool GetButtonDown(string buttonName) => Button(buttonName);
        public static bool GetKeyDown(KeyCode key) => Engine.s_FramePress.Contains(key);

        static bool Button(string name)
        {
            if (!Engine.s_Buttons.Contains(name))
                throw new ArgumentException("Input Button " + name + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return Engine.s_FramePress.Contains(name);
        }
    }
}
