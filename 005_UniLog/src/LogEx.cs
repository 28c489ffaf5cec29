/*
 * Static wrapper over Log that tags each message with the calling type and method read from the
 * stack, e.g. a call from Foo.Bar gives "[Foo.Bar][WARNING]: msg". All messages go through
 * Log.Add, so AddInfo here ignores the debugging switch.
 */
using System;
using System.Diagnostics;

namespace Fenralin.Logging
{
    public class LogEx
    {
        public static void SetWorkDir(String dir)
        {
            Log.SetWorkDir(dir);
        }

        static public void Add(String msg)
        {
            Log.Add(msg);
        }

        static public void AddWarning(String msg)
        {
            StackFrame frame = new StackFrame(1);
            String id = "[" + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + "]";
            Log.Add(id + "[WARNING]: " + msg);
        }

        /// <summary>
        /// Logs the message and stack trace of the given exception only; inner exceptions are not
        /// included.
        /// </summary>
        static public void AddException(Exception exc)
        {
            StackFrame frame = new StackFrame(1);
            String id = "[" + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + "]";
            Log.Add(String.Format("{0}[EXCEPTION]: {1} {2}", id, exc.Message, exc.StackTrace));
        }

        /// <summary>
        /// Reads frame 2, so a helper that forwards an exception here reports its own caller rather
        /// than itself.
        /// </summary>
        static public void AddException2(Exception exc)
        {
            StackFrame frame = new StackFrame(2);
            String id = "[" + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + "]";
            Log.Add(String.Format("{0}[EXCEPTION]: {1} {2}", id, exc.Message, exc.StackTrace));
        }


        static public void AddInfo(String msg)
        {
            StackFrame frame = new StackFrame(1);
            String id = "[" + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + "]";
            Log.Add(id + "[INFORMATION]: " + msg);
        }

        /// <summary>
        /// Writes only the location tag, marking that execution reached the caller.
        /// </summary>
        static public void AddMark()
        {
            StackFrame frame = new StackFrame(1);
            String id = "[" + frame.GetMethod().DeclaringType.Name + "." + frame.GetMethod().Name + "]";
            Log.Add(id + "[MARK]: ");
        }
    }
}
