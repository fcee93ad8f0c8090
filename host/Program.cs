// The host: plays the engine's part. Starts the game at its title screen and takes taps as typed commands.
using System;
using UnityEngine;

namespace PicPuzHost
{
	public static class Program
	{
		public static void Main()
		{
			Engine.Reset();
			Scenes.Register();
			Engine.LoadScene("TitleForAndroid");
			Engine.Run(1f);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
				string answer = Commands.Execute(line);
				if (answer == null) break;
				Console.WriteLine(answer);
				Engine.Run(1f);
			}
		}
	}
}
