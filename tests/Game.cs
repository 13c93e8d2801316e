// Drives the game as the start does: a fresh run (engine, PlayerPrefs, the game's static state), the
// scene table of play/, the first scene, then typed commands. Tests run one at a time.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	static StringWriter s_Output;

	/// <summary>What the game and the commands printed since Start.</summary>
	public static string Output { get { return s_Output.ToString(); } }

	/// <summary>A new run of the game from its start.</summary>
	public static void Start()
	{
		Fresh();
		// Fresh runs first, so the game starts on zeroed statics and a new output.
		Program.Start();
	}

	/// <summary>A new run with no scene loaded (for the rules of one class).</summary>
	public static void Fresh()
	{
		s_Output = new StringWriter();
		// All Console writes of the run land here, which is what Output reads.
		Console.SetOut(s_Output);
		EngineLoop.Reset();
		ResetStatics();
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands) Program.Execute(c);
	}

	/// <summary>The game's static fields as a new process has them.</summary>
	static void ResetStatics()
	{
		// Fields are zeroed first and the static constructor is run after, so a field with an
		// initializer gets it back.
		foreach (Type t in Assembly.Load("Assembly-CSharp").GetTypes())
		{
			// Open generic types are skipped because their fields can't be set without type
			// arguments.
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// a static constructor runs again only when called through IL
			DynamicMethod cctor = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = cctor.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			cctor.Invoke(null, null);
		}
	}
}
