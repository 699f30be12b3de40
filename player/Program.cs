// The engine's part of a run: loads the first scene, plays frames, prints what the screen shows.
// Arguments: dataPath persistentDataPath [seconds, 10 unless given]
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

Application.dataPath = args[0];
Application.persistentDataPath = args[1];
double seconds = args.Length > 2 ? double.Parse(args[2]) : 10;
bool quit = false;
Application.quitting += () => quit = true;

SceneManager.Register("AutoUpdate", () => new GameObject("AutoUpdate").AddComponent<CodeUpdateC>());
new GameObject("Main").AddComponent<codeUpdateTest>();

Stopwatch clock = Stopwatch.StartNew();
while (!quit && clock.Elapsed.TotalSeconds < seconds)
{
    PlayerLoop.Frame();
    Thread.Sleep(16);
}

Console.WriteLine("== screen ==");
GameObject container = GameObject.Find("uiContainer");
foreach (WindowC win in container == null ? new WindowC[0] : container.GetComponentsInChildren<WindowC>())
{
    Console.WriteLine("window " + win.winName);
    foreach (UILabel label in win.gameObject.GetComponentsInChildren<UILabel>())
    {
        Console.WriteLine("  label: " + label.text);
    }
}
