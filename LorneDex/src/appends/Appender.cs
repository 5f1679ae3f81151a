/*
 * Contract for log destinations: raw text or a LogInfo entry.
 */
namespace LorneDex
{
    namespace appends
    {
        public interface Appender
        {
            bool Append(string texto);
            bool Append(LogInfo log);
        }


    }

}
