/*
 * Reads, writes and removes one XML-serialized settings object kept as config.xml in a fixed
 * subfolder of the user's application-data folder. Each method builds that path itself. Loading
 * and deleting use the disk directly, while saving goes through the IFileSystem resolved from
 * Factory, so one must be registered before Save is called.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace Belbetix.Core
{
	public class Configuration
	{
		private const string ConfigurationFileName = "config.xml";

		public static T LoadConfiguration<T>()
		{
			var configurationDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Foursquare");
			var configurationFile = Path.Combine(configurationDirectory, ConfigurationFileName);

			// Stays default(T), which is null for a class type, when no file exists, so callers
			// must handle a missing configuration.
			var config = default(T);

			var serializer = new XmlSerializer(typeof(T));
			if (File.Exists(configurationFile))
			{
				var stream = File.OpenRead(configurationFile);
				try {
					config = (T)serializer.Deserialize(stream);
				}
				finally {
					stream.Close();
				}
			}

			return config;
		}

		public void Save<T>(T config)
		{
			var fileSystem = Factory.Resolve<Contracts.IFileSystem>();

			var configurationDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Foursquare");
			var configurationFile = Path.Combine(configurationDirectory, ConfigurationFileName);

			// Created on the first save; later saves find it and skip this step.
			if (!fileSystem.DirectoryExists(configurationDirectory))
			{
				fileSystem.CreateDirectory(configurationDirectory);
			}

			Stream stream = null;
			var serializer = new XmlSerializer(typeof(T));
			try {
				stream = fileSystem.CreateFile(configurationFile);
				serializer.Serialize(stream, config);
			}
			finally {
				if (stream != null)
					stream.Close();
			}
		}

		public void Delete()
		{
			var configurationDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Foursquare");
			var configurationFile = Path.Combine(configurationDirectory, ConfigurationFileName);

			if (File.Exists(configurationFile))
			{
				File.Delete(configurationFile);
			}
		}
	}

}
