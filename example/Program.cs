using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Example
{
	/// <summary>
	/// Plays the Unity player's part: registers the scenes, starts at Intro and runs the commands read
	/// from standard input, one a line (tap NAME, press/move/release X Y, drag NAME X Y, key KEY,
	/// wait SECONDS, show, quit). Option: --seed N seeds UnityEngine.Random.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] pArgs)
		{
			Directory.SetCurrentDirectory(AppContext.BaseDirectory);
			Scenes.Scenes.Register();

			for (int i = 0; i < pArgs.Length; i += 2)
			{
				if (pArgs[i] != "--seed" || i + 1 == pArgs.Length)
				{
					Console.Error.WriteLine("usage: Example [--seed N]   (commands on standard input)");
					return 2;
				}
				UnityEngine.Random.InitState(int.Parse(pArgs[i + 1], CultureInfo.InvariantCulture));
			}
			PlayerLoop.Start(HalliGalli.CoreScript.SceneController.INTRO_SCENE);

			string line;
			while ((line = Console.ReadLine()) != null && Host.Execute(line))
			{
			}
			return 0;
		}
	}
}
