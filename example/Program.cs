// Starts the animal scene, runs its first frame and prints its state, then runs the commands read from standard input,
// one a line, until the app quits or the input ends. Commands: tap X Y, drag DX DY, back, wait S, arcore STATUS,
// OBJECT METHOD [ARG].
using System;
using UnityEngine;

var scene = new AnimalScene();
scene.Frame();
scene.PrintChanges();
string line;
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    if (line.Trim().Length == 0) continue;
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    scene.Run(line);
}
