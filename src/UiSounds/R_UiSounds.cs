/*
 * Static table of the interface sound clip loaders that GUISoundManager reads through Get(); each
 * loader is tied to a path under a Resources folder.
 */
namespace SeltaVel.Core.UiSounds
{
    using SeltaVel.Core.ResourceAccess;
    using UnityEngine;

    public static class R_UiSounds
    {
        public static Loader<AudioClip> ExplodingText;

        public static AudioClipLoader Beep;

        public static AudioClipLoader Build;

        public static AudioClipLoader Remove;

        public static AudioClipLoader Success;

        public static AudioClipLoader Fail;

        public static AudioClipLoader Reload;

        public static AudioClipLoader Click;

        public static AudioClipLoader Hover;

        /// <summary>
        /// The static constructor runs once before the class is first used, so all nine loaders are
        /// set before any sound plays.
        /// </summary>
        static R_UiSounds()
        {
            // ExplodingText uses the generic loader with a lambda that calls Resources.Load
            // itself, while the others pass only their path to AudioClipLoader.
            ExplodingText = new Loader<AudioClip>(() => Resources.Load<AudioClip>("R_UiSounds/Battle_start"));
            Beep = new AudioClipLoader("R_UiSounds/placement");
            Build = new AudioClipLoader("R_UiSounds/Build_place");
            Remove = new AudioClipLoader("R_UiSounds/build_remove2");
            Success = new AudioClipLoader("R_UiSounds/Objective_complete");
            Fail = new AudioClipLoader("R_UiSounds/gui_cant");
            Reload = new AudioClipLoader("R_UiSounds/player_weapon_empty");
            Click = new AudioClipLoader("R_UiSounds/Click");
            Hover = new AudioClipLoader("R_UiSounds/Hover");
        }
    }
}
