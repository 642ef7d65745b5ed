/*
 * Runs Level commands from standard input, printing status per line, until input ends or quit.
 */
using System;
using UnityEngine;

Level level = new Level();
string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(level.Command(line) ? level.Status() : "unknown: " + line);
}
if (Application.QuitRequested) Console.WriteLine("quit");
