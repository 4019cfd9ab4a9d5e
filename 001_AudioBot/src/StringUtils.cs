/*
 * Formats byte counts and durations as short readable text, and tests a string for any character
 * above code 255.
 */
using System;
using System.Linq;

namespace AudioBot
{
    public static class StringUtils
    {
        public static string BytesToString(long byteCount)
        {
            string[] suf = { "bytes", "KB", "MB", "GB", "TB", "PB", "EB" }; //Longs run out around EB
            if (byteCount == 0)
                return "0 " + suf[0];
            long bytes = Math.Abs(byteCount);
            // The base-1024 logarithm picks the unit: 1,536,000 bytes gives place 2, so 1536000 /
            // 1024^2 rounds to 1.46 MB.
            int place = Convert.ToInt32(Math.Floor(Math.Log(bytes, 1024)));
            double num = Math.Round(bytes / Math.Pow(1024, place), 2);
            // The sign comes from the original value, so negative counts print with a minus sign.
            return (Math.Sign(byteCount) * num).ToString() + " " + suf[place];
        }

        public static string SecondsToString(float seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds( seconds );

            // Zero parts are skipped, and each part present adds a trailing ", " that is trimmed
            // below; 3725.5 seconds gives "1 h, 2 min, 5 s, 500 ms".
            string answer = string.Format("{0}{1}{2}{3}{4}",
                t.Duration().Days > 0 ? string.Format("{0:0} day, ", t.Days) : string.Empty,
                t.Duration().Hours > 0 ? string.Format("{0:0} h, ", t.Hours) : string.Empty,
                t.Duration().Minutes > 0 ? string.Format("{0:0} min, ", t.Minutes) : string.Empty,
                t.Duration().Seconds > 0 ? string.Format("{0:0} s, ", t.Seconds) : string.Empty,
                t.Duration().Milliseconds > 0 ? string.Format("{0:0} ms", t.Milliseconds) : string.Empty);

            if (answer.EndsWith(", "))
            {
                answer = answer.Substring(0, answer.Length - 2);
            }

            // A duration under one millisecond leaves every part empty and is reported as "0 s".
            if (string.IsNullOrEmpty(answer))
            {
                answer = "0 s";
            }

            return answer;
        }

        public static bool ContainsUnicodeCharacter(string input)
        {
            return input.Any(c => c > 255);
        }
    }
}
