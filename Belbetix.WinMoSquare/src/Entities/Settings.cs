/*
 * Holds the user's ping preference and the app-wide settings, kept in static properties and stored
 * as a seven-line text file under the application data folder. Load resets every stored value to
 * its default and then, if the file exists, reads the lines in the same order Save writes them.
 * Each boolean is written as one of two marker words, and only the exact "true" word reads back as
 * true. Changing Username to a different name clears the app cache through CacheHelper first.
 */
using System;
using Belbetix.WinMobile.Helpers;
using Belbetix.WinMoSquare.Helpers;

namespace Belbetix.WinMoSquare.Entities
{
	/// <summary>
	/// Carries only the ping preference, one of On, Off or GoodNight.
	/// </summary>
	public class Settings
	{
		public PingStatus Pings { get; set; }
    }

    [Serializable]
    public class AppSettings
    {
        #region Fields

        /// <summary>
        /// Starts empty rather than null so the setter's first comparison can call Trim on it.
        /// </summary>
        private static string _username = string.Empty;
        public const string ConfigurationFileName = @"settings.config";
        public const string AppName = @"WinMoSquare";

        #endregion

        #region Properties
        /// <summary>
        /// Instance property, unlike the rest; Save and Load never touch it.
        /// </summary>
        public string Credentials { get; set; }
        public static string Username
        {
            get { return _username; }
            set
            {
                // Names are compared trimmed and lower-cased: if the current name is "Bob" and "
                // bob " is assigned, the setter returns early, the cache is kept and the stored
                // name stays "Bob". The assigned value must not be null, since Trim is called on
                // it.
                if (_username.Trim().ToLower().Equals(value.Trim().ToLower()))
                    return;
                // if username is changed, clear app cache because
                // forsquare works with cookies, and we don't want to show the owner's
                // favs for the new user.
                CacheHelper.ClearCache();
                _username = value.Trim();
            }
        }
        public static string Password { get; set; }
        public static bool SoundEnabled { get; set; }
        public static bool AutoLogIn { get; set; }
        public static string CurrentUser { get; set; }
        public static bool GPSDriverInstalled { get; set; }
        public static bool UseGPSMock { get; set; }
        
        public static string CurrentTheme { get; set; }


        /// <summary>
        /// Builds the path as the ApplicationData folder, then a "WinMoSquare" folder, then
        /// settings.config.
        /// </summary>
        public static string SettingsFilePath
        {
            get
            {
                var directoryFilePath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);
                var configurationFilePath = System.IO.Path.Combine(directoryFilePath, ConfigurationFileName);
                return configurationFilePath;
            }
        }
        #endregion

        #region Methods
        public static void Load()
        {
            // Defaults are set before the existence check so a missing file still leaves known
            // values; assigning Username here goes through the setter and clears the cache if a
            // name was set.
            Username = string.Empty;
            Password = string.Empty;
            SoundEnabled = false;
            AutoLogIn = false;
            GPSDriverInstalled = false;
            UseGPSMock = false;
            CurrentTheme = "Light VGA";
            if (!System.IO.File.Exists(SettingsFilePath))
                return;
            using (System.IO.TextReader textIn = new System.IO.StreamReader(System.IO.File.OpenRead(SettingsFilePath)))
            {
                Username = textIn.ReadLine();
                Password = textIn.ReadLine();
                // A missing line reads as null and any other text fails the comparison, so both
                // give false.
                SoundEnabled = textIn.ReadLine() == "SoundEnabled";
                AutoLogIn = textIn.ReadLine() == "AutoLogIn";
                GPSDriverInstalled = textIn.ReadLine() == "GPSDriverInstalled";
                // Only a missing sixth line falls back to the theme default; an empty line yields
                // an empty theme.
                CurrentTheme = textIn.ReadLine() ?? "Light VGA";
                UseGPSMock = textIn.ReadLine() == "UseGPSMock";
                textIn.Close();
            }
        }

        public static void Save()
        {
            // The old file is deleted and the folder created if needed, so the file is always
            // written from scratch.
            if (System.IO.File.Exists(SettingsFilePath))
                System.IO.File.Delete(SettingsFilePath);
            var directoryName = new System.IO.FileInfo(SettingsFilePath).DirectoryName;

            if (directoryName != null && (!System.IO.Directory.Exists(directoryName)))
                System.IO.Directory.CreateDirectory(directoryName);
            using (System.IO.TextWriter textOut = new System.IO.StreamWriter(System.IO.File.Create(SettingsFilePath)))
            {
                textOut.WriteLine(Username);
                textOut.WriteLine(Password);
                // Each boolean gets a distinct word for false as well; Load only checks for the
                // true word.
                textOut.WriteLine(SoundEnabled ? "SoundEnabled" : "SoundDisabled");
                textOut.WriteLine(AutoLogIn ? "AutoLogIn" : "ManualLogIn");
                textOut.WriteLine(GPSDriverInstalled ? "GPSDriverInstalled" : "GPSDriverNotInstalled");
                textOut.WriteLine(CurrentTheme);
                textOut.WriteLine(UseGPSMock ? "UseGPSMock" : "DoNotUseGPSMock");
                textOut.Flush();
                textOut.Close();
            }
        }

        #endregion
    }
}
