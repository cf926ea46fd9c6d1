/*
 * String helpers for invariant-culture formatting and for parsing that falls back instead of
 * throwing.
 */
using System;
using System.Globalization;

namespace Belbetix.Core.Extensions
{
	public static class StringExtensions
	{
		public static string FormatWith(this string value, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, value, args);
		}

		/// <summary>
		/// Any parse failure, including null, non-numeric text or an overflow such as
		/// "99999999999999999999", returns defaultValue.
		/// </summary>
		public static long ToLong(this string value, long defaultValue)
		{
			try
			{
				return Int64.Parse(value);
			}
			catch
			{
				return defaultValue;
			}
		}

		public static bool TryParse(this string value, out double output)
		{
			try
			{
				output = Double.Parse(value);
				return true;
			}
			catch {}

			// On failure output is NaN, not zero.
			output = Double.NaN;
			return false;
		}	
	}
}
