// Runs the main scene: without input a bounded number of frames; each standard-input line is a key held for a frame
// (A, D, Space, J, ...), "tap NAME" (EZGUI input to the control of that name) or "frames N".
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
		while ((line = Console.In.ReadLine()) != null) // a person at a terminal plays line by line; end with Ctrl-D
		{
			any = true;
			MainScene.Command(line.Trim());
		}
		if (!any) Engine.Run(args.Length > 0 ? int.Parse(args[0]) : 300);
		Debug.Log("State " + StateManager.CurrentState + ", level " + Progression.Level + ", frame " + Engine.Frame);
		Engine.Quit();
	}
}
