using UnityEngine;

namespace UniLib
{
	/// <summary>
	/// The order matters because the comparisons are ordinal. None is the lowest, so it logs
	/// nothing, and Info is the highest.
	/// </summary>
	enum LogLevel{
		None, Error, Warning, Info
	}

	public class Log
	{
		internal static LogLevel logLevel = LogLevel.Info;
		
		public static void Info(string msg){

			// Higher levels include the lower ones. For example, setting the level to Warning logs
			// warnings and errors but drops info.
			if (logLevel >= LogLevel.Info) {
				Debug.Log (msg);
			}

		}
		public static void Warning(string msg){

			if (logLevel >= LogLevel.Warning) {
				Debug.LogWarning (msg);
			}
		}
		public static void Error(string msg){

			if (logLevel >= LogLevel.Error) {
				Debug.LogError (msg);
			}
		}

		public Log ()
		{
		}
	}
	
}
