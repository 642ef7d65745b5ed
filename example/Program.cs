using System;
using UnityEngine;

Level level = new Level();
string line;
while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
{
    try
    {
        Console.WriteLine(level.Command(line) ? level.Status() : "unknown: " + line);
    }
    catch (Exception exception)
    {
        // Unity logs an exception that a script throws and goes on.
        Console.WriteLine(exception.GetBaseException());
    }
}
if (Application.QuitRequested) Console.WriteLine("quit");
