// Stand-in for UnityEngine.Application (Unity's engine is not here): persistentDataPath and the
// temporary folder point at a folder of this run that exists.
using System;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		static string s_RunFolder;
		static int s_Runs;

		/// <summary>A new run (EngineLoop.Reset) starts with empty folders; the last run's are removed.</summary>
		internal static void NewRunFolder()
		{
			if (s_RunFolder != null && Directory.Exists(s_RunFolder)) Directory.Delete(s_RunFolder, true);
			s_Runs++;
			s_RunFolder = Path.Combine(Path.GetTempPath(), "libby-run-" + Environment.ProcessId + "-" + s_Runs);
			Directory.CreateDirectory(Path.Combine(s_RunFolder, "persistent"));
			Directory.CreateDirectory(Path.Combine(s_RunFolder, "temporary"));
		}

		static string Folder(string name)
		{
			if (s_RunFolder == null) NewRunFolder();
			return Path.Combine(s_RunFolder, name);
		}

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("temporary"); } }
		public static string version { get { return "1.0"; } }
	}
}
