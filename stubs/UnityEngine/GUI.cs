// Stand-in for the Unity engine (UnityEngine): immediate-mode GUI (Label, DrawTexture), GUIStyle, GUIStyleState, GUIText, GUITexture.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static Color color = Color.white;
        public static Color contentColor = Color.white;

        /// <summary>Remembered for the host: the text goes to PlayerLoop.guiLabels (cleared each frame before OnGUI).</summary>
        public static void Label(Rect position, string text) { PlayerLoop.guiLabels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { PlayerLoop.guiLabels.Add(text); }

        /// <summary>Draws nothing (the scripts only draw plain backgrounds behind debug labels).</summary>
        public static void DrawTexture(Rect position, Texture image) { }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Texture texture;
    }
}
