// Stand-in for the Ultimate Mobile plug-in's UM_ShareUtility, plain: no device share sheet. Each share
// is recorded in Shared for the host; EngineHost.Reset clears it.
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility
{
    /// <summary>One share. The game destroys its screenshot right after sharing it, so texture then
    /// compares equal to null; its width and height can still be read.</summary>
    public sealed class Media
    {
        public string title;
        public string text;
        public Texture2D texture;
    }

    public static readonly List<Media> Shared = new List<Media>();

    static UM_ShareUtility() { EngineHost.Resetting += Shared.Clear; }

    public static void ShareMedia(string title, string text) { ShareMedia(title, text, null); }

    public static void ShareMedia(string title, string text, Texture2D texture)
    {
        Shared.Add(new Media { title = title, text = text, texture = texture });
    }
}
