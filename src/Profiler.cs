/*
 * Records timings for a nested stack of profiler IDs and writes a text report of them. Push and
 * Pop, which compile in only when PROFILER is defined, each stop the shared stopwatch and append a
 * ProfilerRecord. That record holds a copy of the current ID stack and the milliseconds since the
 * previous push or pop. The stopwatch then restarts, so each record measures the span that just
 * ended. CreateReport sums time per ID through GetTotalTimeInID, writes the totals and every raw
 * record to ProfilerReport.txt, and opens the file in Notepad.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace CANcreate
{
    class FunctionDetails
    {
        public String Name;
        public String Description;

        public FunctionDetails(String Name, String Description)
        {
            this.Name = Name;
            this.Description = Description;
        }
    }

    static class Profiler
    {
        public static List<ProfilerID> profilerStack;
        public static List<ProfilerRecord> recordList;
        public static Stopwatch stopwatch;

        static Profiler()
        {
            profilerStack = new List<ProfilerID>();
            recordList = new List<ProfilerRecord>();
            stopwatch = new Stopwatch();
        }

        [Conditional("PROFILER")]
        public static void Push(ProfilerID ID)
        {
            profilerStack.Add(ID);
            // The ID is added before recording, so this push record's stack already ends with the
            // new ID. The time measured belongs to the enclosing ID, which is second from the top.
            CreateRecord(false);
            stopwatch.Restart();
        }

        [Conditional("PROFILER")]
        public static void Pop()
        {
            // Recording before the removal keeps the ID whose span just ended on top of the saved
            // stack.
            CreateRecord(true);
            if (profilerStack.Count > 0)
            {
                profilerStack.RemoveAt(profilerStack.Count - 1);
            }
            stopwatch.Restart();
        }

        /// <summary>
        /// The copy keeps the record unchanged by later pushes and pops. An empty stack leaves
        /// idStack null, and GetTotalTimeInID skips such records.
        /// </summary>
        public static void CreateRecord(bool pop)
        {
            stopwatch.Stop();
            ProfilerRecord record = new ProfilerRecord();
            record.pop = pop;
            if (profilerStack.Count > 0)
            {
                record.idStack = new ProfilerID[profilerStack.Count];
                for (int i = 0; i < profilerStack.Count; ++i)
                {
                    record.idStack[i] = profilerStack[i];
                }
            }
            // Milliseconds since the last Restart in Push, Pop or ClearRecords. The first span can
            // also include time before any of those calls.
            record.time = stopwatch.Elapsed.TotalMilliseconds;
            recordList.Add(record);
        }

        [Conditional("PROFILER")]
        public static void ClearRecords()
        {
            profilerStack.Clear();
            recordList.Clear();
            stopwatch.Restart();
        }

        public static void CreateReport()
        {
            // Create log file
            String fileName = "ProfilerReport.txt";
            try
            {
                FileStream stream = new FileStream(fileName,
                    FileMode.Create,
                    FileAccess.Write);
                TextWriter writer = new StreamWriter(stream);

                // Indexed by the ID's integer value, so the report covers IDs from DocForm_Draw up
                // to value 8.
                double[] topLevelTimes = new double[9];
                double totalTime = 0.0;

                for (ProfilerID id = ProfilerID.DocForm_Draw; (int)id < 9; ++id)
                {
                    topLevelTimes[(int)id] = GetTotalTimeInID(id, true);
                    totalTime += topLevelTimes[(int)id];
                }

                for (ProfilerID id = ProfilerID.DocForm_Draw; (int)id < 9; ++id)
                {
                    // If no time was recorded, totalTime is zero and the double division prints
                    // NaN instead of throwing.
                    writer.WriteLine(string.Format("{0,-30} {1,10:0.000}ms   {2,7:0.000}%", 
                        id.ToString(), 
                        topLevelTimes[(int)id], 
                        topLevelTimes[(int)id] * 100.0 / totalTime));
                }

                writer.WriteLine();

                for (int i = 0; i < recordList.Count; ++i)
                {
                    writer.WriteLine(recordList[i].ToString());
                }

                writer.Close();
                stream.Close();

                // The writers are closed first so Notepad opens the complete file.
                System.Diagnostics.Process.Start("notepad.exe", fileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// With topOnly, only time spent while ID was innermost counts: the top of a pop stack, or
        /// the entry below the top of a push stack. Otherwise a record counts once if ID appears
        /// anywhere in the stack that was active during its span.
        /// </summary>
        public static double GetTotalTimeInID(ProfilerID ID, bool topOnly)
        {
            double totalTime = 0.0;
            foreach (ProfilerRecord record in recordList)
            {
                if (record.idStack == null || record.idStack.Length == 0)
                {
                    continue;
                }

                if (topOnly)
                {
                    if (record.pop)
                    {
                        if (record.idStack[record.idStack.Length - 1] == ID)
                        {
                            totalTime += record.time;
                        }
                    }
                    else
                    {
                        // push named item when not in a more-named item.
                        if (record.idStack.Length >= 2
                            && record.idStack[record.idStack.Length - 2] == ID)
                        {
                            totalTime += record.time;
                        }
                    }
                }
                else
                {
                    int count;
                    if (record.pop)
                    {
                        count = record.idStack.Length;
                    }
                    else
                    {
                        // A push stack already holds the new ID, which was not yet running. For
                        // example, a push of B onto [A] saves [A,B], and only A is checked.
                        count = record.idStack.Length - 1;
                    }

                    for (int i = 0; i < count; ++i)
                    {
                        if (record.idStack[i] == ID)
                        {
                            totalTime += record.time;
                            break;
                        }
                    }
                }
            }

            return totalTime;
        }
    }

    /// <summary>
    /// One timing sample: the ID stack active when it was taken, the elapsed milliseconds, and
    /// whether a pop produced it.
    /// </summary>
    class ProfilerRecord
    {
        public ProfilerID[] idStack;
        public double time;
        public bool pop;
        public string stackTrace;

        public ProfilerRecord()
        {
        }

        /// <summary>
        /// Prints the time followed by the IDs, outermost first, each joined by "::". The last ID
        /// is marked "&gt;&gt;" for a push or "&lt;&lt;" for a pop. For example, 1.5 ms with stack
        /// [A,B] on pop prints "1.500ms  ::A&lt;&lt;B" after padding.
        /// </summary>
        public override string ToString()
        {
            StringBuilder str = new StringBuilder();
            str.AppendFormat("{0,10:0.000}ms  ", time);
            if (idStack == null)
            {
                str.Append(" [null]");
            }
            else
            {
                for (int i = 0; i < idStack.Length; ++i)
                {
                    if (i == idStack.Length - 1)
                    {
                        if (pop)
                        {
                            str.Append("<<");
                        }
                        else
                        {
                            str.Append(">>");
                        }
                    }
                    else
                    {
                        str.Append("::");
                    }
                    str.AppendFormat("{0}", idStack[i]);
                }
            }

            return str.ToString();
        }
    }

}
