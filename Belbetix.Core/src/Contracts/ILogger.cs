/*
 * Defines error, warning, debug and info logging; errors may also carry an exception.
 */
using System;

namespace Belbetix.Core.Contracts
{
	public interface ILogger
	{
		void Error(string message);
		void Error(string message, Exception ex);
		void Warn(string message);
		void Debug(string message);
		void Info(string message);
	}
}
