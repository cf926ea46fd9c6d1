/*
 * Plays a short embedded sound for a UI event unless sound is turned off in AppSettings. Play
 * wraps the chosen resource's bytes in a new MemoryStream and hands it to a SoundPlayer. Home,
 * Intro, Outro, Affirm and Deny have their own resources; every other value, such as Scratch or
 * the Tab entries, falls back to the Home sound.
 */
using System.Media;
using Belbetix.WinMoSquare.Entities;
using Belbetix.WinMoSquare.WinMobile.Properties;

namespace Belbetix.WinMoSquare.WinMobile.Helpers
{
    public class AudioHelper
    {
        public enum Sound
        {
            Home,
            Intro,
            Outro,
            Scratch,
            Tab1,
            Tab2,
            Tab3,
            Tab4,
            Affirm,
            Deny
        }

        public static void Play(Sound sound)
        {
            // The setting is checked on each call, so changing it takes effect on the next sound.
            if (AppSettings.SoundEnabled == false)
            {
                return;
            }

            System.IO.Stream s;
            switch (sound)
            {
                case Sound.Home:
                    s = new System.IO.MemoryStream(ResourcesAudio.home);
                    break;
                case Sound.Intro:
                    s = new System.IO.MemoryStream(ResourcesAudio.intro);
                    break;
                case Sound.Outro:
                    s = new System.IO.MemoryStream(ResourcesAudio.outro);
                    break;
                case Sound.Affirm:
                    s = new System.IO.MemoryStream(ResourcesAudio.affirm);
                    break;
                case Sound.Deny:
                    s = new System.IO.MemoryStream(ResourcesAudio.deny);
                    break;
                default:
                    s = new System.IO.MemoryStream(ResourcesAudio.home);
                    break;
            }

            var player = new SoundPlayer(s);
            player.Play();
        }
    }
}
