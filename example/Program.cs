// Starts the game on the stand-in engine and plays it from commands typed one a line; after each
// command it prints what the screen shows. The stand-ins' lines appear as they happen.
using System;
using UnityEngine;

public static class Program {
	const string Help = "commands: play, done, sound, share, more, leaderboard, exit (menu buttons);"
		+ " left N, right N (a touch on that half held N frames), two N (left, then right, held N frames);"
		+ " any other command lifts them; wait N (frames with no touch)";

	public static void Main() {
		Engine.output = Console.WriteLine;
		Console.WriteLine(Help);
		Scene scene = new Scene();
		scene.Frames(1);
		Console.WriteLine(scene.Describe());
		string line;
		while(!Engine.quitRequested && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			int frames = 1;
			if(words.Length == 0 || words.Length > 1 && !int.TryParse(words[1], out frames)) {
				Console.WriteLine(Help);
				continue;
			}
			switch(words[0]) {
			case "left": scene.Touch(frames, Scene.Left); break;
			case "right": scene.Touch(frames, Scene.Right); break;
			case "two": scene.Touch(frames, Scene.Left, Scene.Right); break;
			case "wait": scene.Frames(frames); break;
			default:
				if(!scene.Tap(words[0])) Console.WriteLine("no " + words[0] + " button on screen; " + Help);
				break;
			}
			Console.WriteLine(Engine.quitRequested ? "the game quit" : scene.Describe());
		}
	}
}
