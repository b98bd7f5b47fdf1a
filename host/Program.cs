// The host: does Unity's part for the game on plain .NET. It sets the screen and the data folder,
// starts the game server stand-in on loopback, builds the scene through GameStart, then runs
// frames only as far as the commands read from standard input say (one command a line; README).
using System;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

Screen.SetResolution(720, 1280, false);
Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data";
Environment.SetEnvironmentVariable("GAME_SERVER_ROOT", GameServer.Start().Root);
GameStart.Create();
EngineLoop.Step();

string line;
while (!EngineLoop.quitRequested && (line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
    {
        continue;
    }
    KeyCode key;
    switch (words[0])
    {
        case "tap":
            Press(TouchPhase.Began, words[1], words[2]);
            Press(TouchPhase.Ended, words[1], words[2]);
            break;
        case "drag":
            Press(TouchPhase.Began, words[1], words[2]);
            Press(TouchPhase.Moved, words[3], words[4]);
            Press(TouchPhase.Ended, words[3], words[4]);
            break;
        case "click":
            string name = Rest(words, 1);
            Button button = Array.FindLast(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name);
            if (button == null)
            {
                Console.WriteLine("no active button " + name);
                break;
            }
            button.onClick.Invoke();
            EngineLoop.Step();
            break;
        case "type":
            foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
            {
                field.text = Rest(words, 1);
            }
            break;
        case "send":
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                Console.WriteLine("no active object " + words[1]);
                break;
            }
            target.SendMessage(words[2], words.Length > 3 ? Rest(words, 3) : null);
            EngineLoop.Step();
            break;
        case "wait":
            // Frames run as fast as they can; the last quarter second runs in real time, so that
            // the reply of a request sent during the wait (HTTP stand-in) comes in before it ends.
            int frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / EngineLoop.FrameTime - 1e-4);
            for (int i = 0; i < frames && !EngineLoop.quitRequested; i++)
            {
                EngineLoop.Step();
                if (frames - i <= 15)
                {
                    Thread.Sleep(16);
                }
            }
            break;
        case "screen":
            Console.WriteLine(FRenderer.DescribeFrame());
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                Console.WriteLine("Text " + text.gameObject.name + ": " + text.text);
            }
            foreach (Button shown in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                Console.WriteLine("Button " + shown.gameObject.name);
            }
            break;
        case "quit":
            Application.Quit();
            EngineLoop.Step();
            break;
        default:
            if (!Enum.TryParse(words[0], out key))
            {
                Console.WriteLine("unknown command " + words[0]);
                break;
            }
            Input.SimulateKeyDown(key);
            EngineLoop.Step();
            break;
    }
}

// Stage points as the renderer's frame shows them: origin at the screen centre, y up.
static void Press(TouchPhase phase, string x, string y)
{
    float scale = Futile.displayScale;
    Vector2 pixel = new Vector2(Screen.width / 2f + float.Parse(x, CultureInfo.InvariantCulture) * scale, Screen.height / 2f + float.Parse(y, CultureInfo.InvariantCulture) * scale);
    Input.SimulateTouch(0, pixel, phase);
    EngineLoop.Step();
}

static string Rest(string[] words, int start)
{
    return string.Join(" ", words, start, words.Length - start);
}
