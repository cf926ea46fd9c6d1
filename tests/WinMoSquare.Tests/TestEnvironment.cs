using System;
using System.IO;
using Belbetix.Core;

namespace WinMoSquare.Tests
{
    /// <summary>
    /// Points the settings folder at a temporary one and registers the real services, as the program does.
    /// </summary>
    public static class TestEnvironment
    {
        static bool _done;

        public static void Init()
        {
            if (_done) return;
            var home = Path.Combine(Path.GetTempPath(), "winmosquare-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
            Environment.CurrentDirectory = home;
            MobileImplementation.Initailze();
            _done = true;
        }
    }
}
