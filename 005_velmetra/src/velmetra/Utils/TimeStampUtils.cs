/*
 * Returns whole seconds since the Unix epoch in UTC, with fractions truncated, as an
 * invariant-culture string.
 */
using System;
using System.Globalization;

namespace velmetra.Utils
{
   public class TimeStampUtils
  {
		public static string GetTimeStamp()
		{
             return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString(CultureInfo.InvariantCulture);
		}
  }
}
