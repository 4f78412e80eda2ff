// The start: runs the app's first scene on the engine stand-in until the app quits or the frame
// limit passes, printing the Debug.Log lines and each scene loaded. Usage: Player [frames]
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

int frames = args.Length > 0 ? int.Parse(args[0]) : 600;
Host.Reset();
FirstScene.Build();
Host.RunFrames(frames);
Console.WriteLine("[end] role " + UserSettingsManager.userRole + ", scene " + SceneManager.GetActiveScene().path + ", frame " + Time.frameCount);
