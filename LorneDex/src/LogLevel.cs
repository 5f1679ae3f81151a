/*
 * Severity levels from lowest to highest; Logger filters by this order.
 */
namespace LorneDex
{
    public enum LogLevel
    {
        DEBUG, INFO, WARN, ERROR, FATAL
    }
}
