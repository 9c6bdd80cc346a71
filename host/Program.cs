// The example that does the engine's part for a product: builds its scenes, runs frames and reads the device's
// input as commands, one a line, from standard input (the list is in README.md).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace GartaLinHost
{
	public static class Program
	{
		const int FramesAfterCommand = 10;

		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("usage: dotnet run --project host -- <Product> [Normal|ARMarkerMode|ARImageMode]");
				return 2;
			}
			EngineHost.Echo = true;
			EngineHost.Reset();
			// A device keeps an app's saved data from one start to the next: one folder per product.
			EngineHost.UseDataFolder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GartaLin", args[0]));
			EngineHost.Start(args[0], args.Length > 1 ? args[1] : null);
			EngineHost.Run(FramesAfterCommand);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0 || w[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				try
				{
					if (!Execute(w, line.Trim())) break;
				}
				catch (Exception e)
				{
					Console.WriteLine("host: " + e.Message);
				}
			}
			EngineHost.Quit();
			return 0;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Runs one command; false ends the run.</summary>
		static bool Execute(string[] w, string line)
		{
			string rest = line.Substring(w[0].Length).Trim();
			switch (w[0])
			{
				case "frames": EngineHost.Run(int.Parse(w[1])); return true;
				case "tree": Console.Write(EngineHost.Tree(w.Length > 1 ? rest : null)); return true;
				case "quit": return false;
				case "tap": EngineHost.Tap(rest); break;
				case "click": EngineHost.Click(rest); break;
				case "key": EngineHost.Key((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
				case "found": EngineHost.Found(rest); break;
				case "lost": EngineHost.Lost(rest); break;
				case "stick": EngineHost.Stick(F(w[1]), F(w[2])); break;
				case "drag": EngineHost.Drag(F(w[1]), F(w[2])); break;
				case "pinch": EngineHost.Pinch(F(w[1])); break;
				case "rotate": EngineHost.Rotate(F(w[1])); break;
				case "circle": EngineHost.Circle(); break;
				case "send": EngineHost.Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
				default: Console.WriteLine("host: unknown command " + w[0]); return true;
			}
			EngineHost.Run(FramesAfterCommand);
			return true;
		}
	}
}
