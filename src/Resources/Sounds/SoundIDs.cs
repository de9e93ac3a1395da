/*
 * Relative sound paths for PlaySound, which turns their slashes into dots to form resource names.
 */
using System;

namespace EltaTo.AMS.ClientTools.Resources.Sounds
{
    public static class SoundIDs
    {
        public static String SOUND_CLICK = @"/Resources/Sounds/407__soundmaker__click_1_off_click.wav";
        public static String SOUND_NOOP = @"/Resources/Sounds/26777__sampleuser__btn402.wav";
    }
}
