/*
 * Starts the level and runs it from standard input: each line holds the Horizontal and Vertical
 * axis values, the Jump button (0 or 1) and a number of frames to run with them. After each line
 * it prints the frame count, the player's position, its health and the hearts the HUD drew.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

Level level = new Level();
foreach (GameObject g in Engine.objects)
	Console.WriteLine(g.name + " " + g.transform.position);

int frames = 0;
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
	float[] move = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
	if (move.Length < 4)
		continue;
	Input.axes["Horizontal"] = move[0];
	Input.axes["Vertical"] = move[1];
	Input.axes["Jump"] = move[2];
	for (int i = 0; i < move[3] && !Engine.quit; i++, frames++)
		Engine.Frame();
	int hearts = GUI.draws.Count(d => d.image != level.hud.fadeTexture);
	Console.WriteLine("frame " + frames + ": player at " + level.player.transform.position + ", health " + level.missions.GetHealth() + ", hearts " + hearts);
}
