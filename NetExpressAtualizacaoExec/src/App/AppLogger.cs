/*
 * Writes debug-level entries through a LorneDex logger into a file at a timestamped path, but only
 * after Enable is called; until then both Write overloads return at once. The logger is built
 * lazily on the first enabled write.
 */
namespace App
{
	using System;
	using LorneDex;
	using LorneDex.appends;

	internal class AppLogger
	{
		public AppLogger() { }
		private static LorneDex.Logger logger;
		private static bool enabled = false;

		public static void InitializeLogger()
		{
			string path = StoragePaths.GetTimestampedPath();
			logger = new LorneDex.Logger(new FileAppender(path), LogLevel.DEBUG);
		}

		public static void Enable()
		{
			enabled = true;
		}

		public static void Write(string source, string function, string message)
		{
			if(!(enabled))
			{
				return;
			}

			// The logger is created on first use, so callers need not call InitializeLogger
			// beforehand.
			if(logger==null)
			{
				InitializeLogger();
			}

			LorneDex.LogInfo info = new LorneDex.LogInfo(logger, source);
			info.Funcao = function;
			info.log(message, LorneDex.LogLevel.DEBUG);
		}

		public static void Write(string source, string function, string message, Exception exception)
		{
			if(!(enabled))
			{
				return;
			}

			if(logger==null)
			{
				InitializeLogger();
			}

			LorneDex.LogInfo info = new LorneDex.LogInfo(logger, source);
			info.Funcao = function;
			info.log(message, LorneDex.LogLevel.DEBUG, exception);
		}
	}
}
