/*
 * Finds resources embedded in this assembly: PlaySound turns a slash path into a manifest resource
 * name and plays that stream, while GetURI builds a pack URI.
 */
using System;
using System.Windows;
using System.IO;
using System.Reflection;
using System.Media;
using System.Text.RegularExpressions;

using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace EltaTo.AMS.ClientTools.Resources
{
    public static class ResourceTool
    {
        private static string SlashToDot(string value)
        {
            // Each run of slashes becomes one dot, so "/Resources/Sounds/a.wav" gives
            // ".Resources.Sounds.a.wav"; null or empty input gives "".
            return String.IsNullOrEmpty(value) ? "" : Regex.Replace(value.Trim(), @"[\\//]+", ".");
        }

        public static Uri GetURI(String path)
        { return new Uri(@"pack://application:,,,/" + "RalleRia" + ";Component" + path); }

        public static Stream GetStream(string path)
        {
            Assembly executingAssembly = Assembly.GetAssembly(typeof(ResourceTool));
            if (executingAssembly == null)
                return null;

            string resourcePath = SlashToDot(path);
            // Null when no resource has exactly this name, which PlaySound reports as false.
            Stream fileStream = executingAssembly.GetManifestResourceStream(resourcePath);

            return fileStream;
        }

        public static bool PlaySound(string soundID)
        {
            // The leading dot joins the namespace prefix; GetStream's second conversion finds no
            // slashes and leaves the name unchanged.
            var stream = GetStream("EltaTo.AMS.ClientTools" + SlashToDot(soundID));
            if (stream == null)
                return false;

            SoundPlayer player = new SoundPlayer(stream);
            player.Play();
            return true;
        }
    }
}
