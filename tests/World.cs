using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A fresh world for each test: its own data folder, the host's scenes, the game's static flags cleared.
public static class World
{
	public static string Fresh(string sDataPath = null, string sWwwRoot = null)
	{
		sDataPath = sDataPath ?? Directory.CreateTempSubdirectory("picpuz").FullName;
		Environment.SetEnvironmentVariable("UNITY_DATA_PATH", sDataPath);
		Environment.SetEnvironmentVariable("UNITY_WWW_ROOT", sWwwRoot);
		Engine.Reset();
		PuzzleController.isPiecePressed = false;
		PuzzleController.isPieceDragLocked = false;
		PuzzleController.isPieceMoving = false;
		return sDataPath;
	}
}
