namespace Elsavel
{
    /// <summary>Writes Compass's event log entries, to the log4net logger named after their source.</summary>
    public class Messages
    {
        public void WriteEventLogData(string source, string message)
        {
            log4net.LogManager.GetLogger(source).Info(message);
        }
    }
}
