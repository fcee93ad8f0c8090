using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PicPuzHost;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh world for each test: its own data folder, the host's scenes, the game's static flags cleared,
// and what the stand-ins print caught in Printed.
public static class World
{
	/// <summary>
	/// Kept static because the whole test run shares one console.
	/// </summary>
	static StringWriter output = new StringWriter();

	public static string Printed { get { return output.ToString(); } }

	public static DataManager Dm { get { return SingletonMonoBehaviour<DataManager>.Instance; } }

	public static string Fresh(string sDataPath = null, string sWwwRoot = null)
	{
		// A new temporary folder each call unless a folder is passed in, which makes a restart.
		sDataPath = sDataPath ?? Directory.CreateTempSubdirectory("picpuz").FullName;
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", sDataPath);
		// A null root removes the variable.
		Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", sWwwRoot);
		// A new writer each time, so Printed holds only what ran since this call.
		output = new StringWriter();
		Console.SetOut(output);
		Engine.Reset();
		// These static flags outlive a scene reset, so one test's drag cannot lock input in the
		// next.
		PuzzleController.isPiecePressed = false;
		PuzzleController.isPieceDragLocked = false;
		PuzzleController.isPieceMoving = false;
		// Registered after the reset, which clears what the engine held.
		Scenes.Register();
		return sDataPath;
	}

	// The host's start: the title scene and its first second.
	public static void Start()
	{
		Engine.LoadScene("TitleForAndroid");
		Engine.Run(1f);
	}

	// A command as the host runs it, followed by one second of frames.
	public static string Do(string sCommand)
	{
		string sAnswer = Commands.Execute(sCommand);
		Engine.Run(1f);
		return sAnswer;
	}

	public static GameObject Find(string sName) { return Commands.Find(sName); }

	public static T Get<T>(string sName) { return Find(sName).GetComponent<T>(); }

	// A copy of the content and config servers that a test may change.
	public static string CopyServer()
	{
		string sRoot = Directory.CreateTempSubdirectory("picpuz-www").FullName;
		// The path climbs four folders up from the build output to reach the server files.
		string sServer = Path.Combine(AppContext.BaseDirectory, "../../../../stubs/server");
		foreach (string sFile in Directory.GetFiles(sServer, "*", SearchOption.AllDirectories)) {
			string sTo = Path.Combine(sRoot, Path.GetRelativePath(sServer, sFile));
			Directory.CreateDirectory(Path.GetDirectoryName(sTo));
			File.Copy(sFile, sTo);
		}
		return sRoot;
	}

	// From the title to the Game scene of a set's puzzle (thumbnail index, unplayed).
	public static void OpenGame(int iListItem = 1, int iThumb = 0)
	{
		Start();
		Do("click StartButton");
		Do("click ListItem#" + iListItem);
		Do("click " + iThumb);
		Assert.Equal("Game", Application.loadedLevelName);
	}

	public static Piece[] Pieces()
	{
		return Engine.Objects.Select(go => go.GetComponent<Piece>()).Where(p => p != null && p.gameObject.activeInHierarchy).ToArray();
	}

	// Tap to start, remembering where each piece belongs; returns the homes by piece name.
	public static Dictionary<string, Vector3> TapToStart()
	{
		Dictionary<string, Vector3> homes = Pieces().ToDictionary(p => p.name, p => p.transform.localPosition);
		Do("click TapToStart");
		return homes;
	}

	// Turns every piece upright and drags it home, with short pauses so the clock stays low.
	public static void Solve(Dictionary<string, Vector3> homes)
	{
		foreach (Piece p in Pieces().Where(p => !p.isLocked)) {
			// Anything within half a degree of 0 or 360 counts as upright; each click turns the
			// piece and 0.3 seconds lets the turn finish.
			while (0.5f < p.transform.localEulerAngles.z && p.transform.localEulerAngles.z < 359.5f) {
				Commands.Execute("click " + p.name);
				Engine.Run(0.3f);
			}
			if (p.transform.localPosition != homes[p.name]) {
				// The piece now sitting at this piece's home is the drag target; First throws if
				// no piece is there.
				Piece there = Pieces().First(q => q.transform.localPosition == homes[p.name]);
				Commands.Execute("drag " + p.name + " " + there.name);
				Engine.Run(0.3f);
			}
		}
		// One more second lets the last move finish.
		Engine.Run(1f);
	}
}
