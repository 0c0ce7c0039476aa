// Stand-in for the Windows Event Log (System.Diagnostics.EventLog), whose package throws
// PlatformNotSupportedException outside Windows: only what Microsoft.Extensions.Logging.EventLog
// calls. Each entry is written to standard error as one line: source, entry type and message.
using System;
using System.ComponentModel;

namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Error = 1,
        Warning = 2,
        Information = 4,
        SuccessAudit = 8,
        FailureAudit = 16
    }

    public class EventInstance
    {
        public EventInstance(long instanceId, int categoryId, EventLogEntryType entryType)
        {
            InstanceId = instanceId;
            CategoryId = categoryId;
            EntryType = entryType;
        }

        public long InstanceId { get; set; }

        public int CategoryId { get; set; }

        public EventLogEntryType EntryType { get; set; }
    }

    public class EventLog : Component
    {
        public EventLog(string logName, string machineName, string source)
        {
            Source = source;
        }

        public string Source { get; set; }

        public void WriteEvent(EventInstance instance, params object[] values)
        {
            Console.Error.WriteLine($"{Source} {instance.EntryType}: {string.Join(" ", values).ReplaceLineEndings(" ")}");
        }
    }
}
