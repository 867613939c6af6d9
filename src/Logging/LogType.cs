/*
 * Severity levels; WriteEventLog maps each one to an event entry type.
 */
namespace Zalviria.Logging
{
    public enum LogType : int
    {
        Information = 0,
        Warning = 1,
        Error = 2
    }
}
