// Stand-in for UnityEngine.Debug (Unity's engine is not here): prints to standard output; errors and
// exceptions are also kept in EngineLoop.Errors.
using System;

namespace UnityEngine
{
	public static partial class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(Text(message)); }
		public static void LogWarning(object message) { Console.Out.WriteLine("Warning: " + Text(message)); }

		public static void LogError(object message)
		{
			string line = "Error: " + Text(message);
			EngineLoop.Errors.Add(line);
			Console.Out.WriteLine(line);
		}

		public static void LogException(Exception exception)
		{
			string line = "Exception: " + exception.GetType().Name + ": " + exception.Message;
			EngineLoop.Errors.Add(line + "\n" + exception.StackTrace);
			Console.Out.WriteLine(line);
			Console.Out.WriteLine(exception.StackTrace);
		}

		static string Text(object message) { return message == null ? "Null" : message.ToString(); }
	}
}

namespace UnityEngine
{
	/// <summary>A stand-in component that can say its state (widgets: alpha, sprite, text...) for the start's `tree` command.</summary>
	public interface IStateText
	{
		string StateText { get; }
	}
}
