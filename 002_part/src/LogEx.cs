/*
 * Wraps Log.Add with helpers that prefix each message with a bracketed tag naming the calling
 * method's declaring type and method, read from the stack, then a level tag; SetWorkDir and Add
 * pass straight through unchanged.
 */
using System;
using System.Diagnostics;

namespace Fenralin.Logging
{
    public class LogEx
    {
        public static void SetWorkDir (String dir)
        {
            Log.SetWorkDir (dir);
        }
        
        public static void Add (String msg)
        {
            Log.Add (msg);        
        }
        
        public static void AddWarning (String msg)
        {        
            // Frame 1 skips this method, so the tag names the direct caller: Foo.Bar calling
            // AddWarning("x") logs "[Foo.Bar][WARNING]: x".
            StackFrame frame = new StackFrame (1);
            String strFrame = "[" + frame.GetMethod ().DeclaringType.Name + "." + frame.GetMethod ().Name + "]";
            
            Log.Add (strFrame + "[WARNING]: " + msg);
        
        }

        public static void AddException (Exception exc)
        {
            StackFrame frame = new StackFrame (1);
            String strFrame = "[" + frame.GetMethod ().DeclaringType.Name + "." + frame.GetMethod ().Name + "]";   
            
            // The message and stack trace follow the tag, separated by spaces.
            Log.Add (String.Format ("{0}[EXCEPTION]: {1} {2}", strFrame, exc.Message, exc.StackTrace));         
        }

        public static void AddException2 (Exception exc)
        {
            // Frame 2 skips one more level, so the tag names the method that called this method's
            // caller.
            StackFrame frame = new StackFrame (2);
            String strFrame = "[" + frame.GetMethod ().DeclaringType.Name + "." + frame.GetMethod ().Name + "]";   
            
            Log.Add (String.Format ("{0}[EXCEPTION]: {1} {2}", strFrame, exc.Message, exc.StackTrace));         
        }
        
        public static void AddInfo (String msg)
        {        
            StackFrame frame = new StackFrame (1);
            String strFrame = "[" + frame.GetMethod ().DeclaringType.Name + "." + frame.GetMethod ().Name + "]";
            
            Log.Add (strFrame + "[INFORMATION]: " + msg);
            
        }
        
        public static void AddMark ()
        {
            StackFrame frame = new StackFrame (1);
            String strFrame = "[" + frame.GetMethod ().DeclaringType.Name + "." + frame.GetMethod ().Name + "]";
            
            // No message text, only the tag marking that the caller ran.
            Log.Add (strFrame + "[MARK]: ");
            
        }
    }
}
