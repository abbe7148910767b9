// Runs the main scene: without input a bounded number of frames; otherwise each standard-input line is what a phone gives
// the game (see Commands.cs), until the input ends or the game quits.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		MainScene.Build();
		Engine.Run(3);
		string line;
		bool any = false;
		while (!Application.QuitCalledForHost && (line = Console.In.ReadLine()) != null) // a person at a terminal plays line by line; end with Ctrl-D
		{
			any = true;
			MainScene.Command(line.Trim());
		}
		if (Application.QuitCalledForHost) Debug.Log("The game quit; the start ends");
		if (!any) Engine.Run(args.Length > 0 ? int.Parse(args[0]) : 300);
		Debug.Log("State " + StateManager.CurrentState + ", level " + Progression.Level + ", frame " + Engine.Frame + ", player at " + Player.Position);
		Engine.Quit();
	}
}
