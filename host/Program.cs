using System;
using System.IO;
using UnityEngine;

namespace Host
{
	/// `dotnet run --project host -- SCENE [SCRIPT]`: builds the named scene and runs it, reading the input script;
	/// with no script it runs a few seconds and stops.
	public static class Program
	{
		const float DefaultSeconds = 5f;

		public static int Main(string[] args)
		{
			if (args.Length < 1 || args.Length > 2)
			{
				Console.Error.WriteLine("usage: Host SCENE [SCRIPT]   scenes: " + string.Join(", ", SceneRegistry.Names));
				return 2;
			}
			Player player = new Player();
			if (!player.Start(args[0]))
			{
				Console.Error.WriteLine("unknown scene '" + args[0] + "'; scenes: " + string.Join(", ", SceneRegistry.Names));
				return 1;
			}
			if (args.Length == 2) player.RunScript(File.ReadAllLines(args[1]));
			else player.Wait(DefaultSeconds);
			return 0;
		}
	}
}
