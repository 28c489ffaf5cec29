/*
 * Builds six-byte date and time arrays from the local clock in two byte orders and converts the
 * device order back to day-first order. GetTime gives day, month, two-digit year, hour, minute,
 * second, while GetTimeZBus puts hour, minute and second first. FormTimeFromZBusToB reorders
 * device bytes into GetTime's order, and one overload also range-checks them. GetTimeFormatted
 * renders GetTime as text.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace PelreVik
{
    public class DBSystemTime
    {
        // местное время из DateTime.Now (вместо Kernel32 GetLocalTime: работает и вне Windows)
        private static void GetLocalTime(ref DBSystemTime.MySystemTime st)
        {
            // Only the date and time fields are filled; DayOfWeek and MilliSecond stay 0.
            DateTime now = DateTime.Now;
            st.Year = (ushort)now.Year; st.Month = (ushort)now.Month; st.Day = (ushort)now.Day;
            st.Hour = (ushort)now.Hour; st.Minute = (ushort)now.Minute; st.Second = (ushort)now.Second;
        }

        public static byte[] GetTime()
        {
            DBSystemTime.MySystemTime st = new DBSystemTime.MySystemTime();
            DBSystemTime.GetLocalTime(ref st);
            // The year is cut to two digits: for 2024, 2024 − floor(20.24)·100 = 24.
            return new byte[6]
            {
        (byte) st.Day,
        (byte) st.Month,
        (byte) ((double) st.Year - Math.Floor((double) st.Year / 100.0) * 100.0),
        (byte) st.Hour,
        (byte) st.Minute,
        (byte) st.Second
            };
        }

        /// <summary>
        /// For example, 14:05:09 on 3 March 2024 gives {14, 5, 9, 3, 3, 24}.
        /// </summary>
        public static byte[] GetTimeZBus()
        {
            DBSystemTime.MySystemTime st = new DBSystemTime.MySystemTime();
            DBSystemTime.GetLocalTime(ref st);
            byte[] numArray = new byte[6];
            numArray[3] = (byte)st.Day;
            numArray[4] = (byte)st.Month;
            numArray[5] = (byte)((double)st.Year - Math.Floor((double)st.Year / 100.0) * 100.0);
            numArray[0] = (byte)st.Hour;
            numArray[1] = (byte)st.Minute;
            numArray[2] = (byte)st.Second;
            return numArray;
        }

        /// <summary>
        /// Input order is hour, minute, second, day, month, two-digit year, and output order is
        /// day, month, year, hour, minute, second. Each check after the first runs only if no
        /// earlier one failed, so output bytes from the first bad field onward stay 0. The array is
        /// returned even when error is true. Hour may be up to 24, and minute and second up to 60
        /// inclusive.
        /// </summary>
        public static byte[] FormTimeFromZBusToB(byte[] MST, out bool error)
        {
            error = false;
            bool flag = false;
            byte[] numArray = new byte[6];
            if (MST[0] >= (byte)0 && MST[0] <= (byte)24)
                numArray[3] = MST[0];
            else
                error = true;
            if (!error && MST[1] >= (byte)0 && MST[1] <= (byte)60)
                numArray[4] = MST[1];
            else
                error = true;
            if (!error && MST[2] >= (byte)0 && MST[2] <= (byte)60)
                numArray[5] = MST[2];
            else
                error = true;
            if (!error && MST[4] >= (byte)0 && MST[4] <= (byte)12)
                numArray[1] = MST[4];
            else
                error = true;
            if (!error && MST[5] >= (byte)0 && MST[5] <= (byte)99)
            {
                numArray[2] = MST[5];
                // The leap test runs on the two-digit year: 24 counts as a leap year, 23 does not,
                // and 00 counts through the %400 branch.
                if (MST[5] % 4 == 0 && MST[5] % 100 != 0 || MST[5] % 400 == 0)
                    flag = true;
            }
            else
                error = true;
            if (!error && (int)MST[3] >= 0)
            {
                // The day limit depends on the month, with month 0 treated like a 31-day month. So
                // 29 February passes for year 24 but sets error for year 23.
                if ((int)MST[3] <= 31 && (MST[4] == (byte)0 || MST[4] == (byte)1 || MST[4] == (byte)3 || MST[4] == (byte)5 || MST[4] == (byte)7 || MST[4] == (byte)8 || MST[4] == (byte)10 || MST[4] == (byte)12) || (int)MST[3] <= 30 && (MST[4] == (byte)4 || MST[4] == (byte)6 || MST[4] == (byte)9 || MST[4] == (byte)11) || ((int)MST[3] <= 28 && MST[4] == (byte)2 && !flag || (int)MST[3] <= 29 && MST[4] == (byte)2 & flag))
                    numArray[0] = MST[3];
                else
                    error = true;
            }
            else
                error = true;
            return numArray;
        }

        /// <summary>
        /// Does the same reordering with no range checks; the input needs at least six bytes.
        /// </summary>
        public static byte[] FormTimeFromZBusToB(byte[] MST) => new byte[6]
        {
      MST[3],
      MST[4],
      MST[5],
      MST[0],
      MST[1],
      MST[2]
        };

        /// <summary>
        /// Example: {3, 3, 24, 14, 5, 9} gives "03.03.24 14:05:09 ". The custom format "{0:00 }"
        /// adds a trailing space after the seconds.
        /// </summary>
        public static string GetTimeFormatted()
        {
            char[] chArray = new char[5]
            {
        '.',
        '.',
        ' ',
        ':',
        ':'
            };
            StringBuilder stringBuilder = new StringBuilder();
            byte[] time = DBSystemTime.GetTime();
            for (int index = 0; index < time.Length; ++index)
            {
                if (index < 5)
                    stringBuilder.AppendFormat("{0:00}{1}", (object)time[index], (object)chArray[index]);
                else
                    stringBuilder.AppendFormat("{0:00 }", (object)time[index]);
            }
            return stringBuilder.ToString();
        }

        private struct MySystemTime
        {
            public ushort Year;
            public ushort Month;
            public ushort DayOfWeek;
            public ushort Day;
            public ushort Hour;
            public ushort Minute;
            public ushort Second;
            public ushort MilliSecond;
        }
    }
}
