/*
 * Forwards ILogger calls to one log4net logger named after this class and shared by all Logger
 * instances.
 */
using System;
using log4net;

namespace Belbetix.Core
{
	public class Logger : Contracts.ILogger
	{
		private static readonly ILog Log4Net = LogManager.GetLogger(typeof(Logger));

		public void Error(string message)
		{
			Log4Net.Error(message);
		}

		public void Error(string message, Exception ex)
		{
			Log4Net.Error(message, ex);
		}

		public void Warn(string message)
		{
			Log4Net.Warn(message);
		}

		public void Info(string message)
		{
			Log4Net.Info(message);
		}

		public void Debug(string message)
		{
			// Skips the call when debug output is disabled in the log4net configuration.
			if (Log4Net.IsDebugEnabled == true)
				Log4Net.Debug(message);
		}
	}

}
