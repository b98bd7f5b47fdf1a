// The host: does Unity's part for the game on plain .NET. It sets the screen and the data folder,
// starts the game server stand-in on loopback, builds the scene through GameStart, then runs
// frames only as far as the commands read from standard input say (one command a line; README).
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// What send CLASS.member... reaches: every member, whatever its visibility.
const BindingFlags AllMembers = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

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
            // As a finger does: ten moves along the line, a frame each.
            Press(TouchPhase.Began, words[1], words[2]);
            for (int step = 1; step <= 10; step++)
            {
                Press(TouchPhase.Moved, Along(words[1], words[3], step / 10f), Along(words[2], words[4], step / 10f));
            }
            Press(TouchPhase.Ended, words[3], words[4]);
            break;
        case "click":
            string name = Rest(words, 1);
            Button button = Array.FindLast(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.gameObject.name == name && OnCanvas(b));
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
            if (words.Length < 3)
            {
                Console.WriteLine("send needs an object and a method");
                break;
            }
            GameObject target = GameObject.Find(words[1]);
            if (target == null)
            {
                Call(words);
            }
            else
            {
                target.SendMessage(words[2], words.Length > 3 ? Rest(words, 3) : null);
            }
            EngineLoop.Step();
            break;
        case "add":
            // A component of a game class on a new object of that name, as a scene would hold it.
            Type added = typeof(Main).Assembly.GetType(words[1]);
            if (added == null || !added.IsSubclassOf(typeof(MonoBehaviour)))
            {
                Console.WriteLine("no component class " + words[1]);
                break;
            }
            new GameObject(words[1]).AddComponent(added);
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
            if (Futile.stage != null)
            {
                Console.Write(FRenderer.DescribeFrame());
            }
            foreach (Text text in Array.FindAll(UnityEngine.Object.FindObjectsOfType<Text>(), OnCanvas))
            {
                Console.WriteLine("Text " + text.gameObject.name + ": " + text.text);
            }
            foreach (Button shown in Array.FindAll(UnityEngine.Object.FindObjectsOfType<Button>(), OnCanvas))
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

static string Along(string from, string to, float part)
{
    float a = float.Parse(from, CultureInfo.InvariantCulture);
    return (a + (float.Parse(to, CultureInfo.InvariantCulture) - a) * part).ToString(CultureInfo.InvariantCulture);
}

// send CLASS[.member...] METHOD, when no active object has that name: what a scene object or a
// panel would call that no Unity message reaches (a method of a Futile page or node, of a
// singleton, or of several parameters). The path starts at a static member of the game's class,
// then goes through fields, properties and list indexes. The words after METHOD fill its
// parameters in order (enum names, numbers, true/false, text; the last takes the rest of the
// line); a parameter left over takes its default, else null or 0 (a handler's button). What the
// method returns is printed; so is the value of a field or property named instead of a method.
static void Call(string[] words)
{
    try
    {
        string[] path = words[1].Split('.');
        object target = null;
        Type type = typeof(Main).Assembly.GetType(path[0], true);
        for (int i = 1; i < path.Length; i++)
        {
            int index;
            if (int.TryParse(path[i], out index))
            {
                target = ((IList)target)[index];
            }
            else
            {
                target = Value(type, target, path[i]);
            }
            type = target.GetType();
        }
        MethodInfo[] methods = Array.FindAll(type.GetMethods(AllMembers), m => m.Name == words[2]);
        if (methods.Length == 0)
        {
            Console.WriteLine(words[2] + ": " + Value(type, target, words[2]));
            return;
        }
        MethodInfo method = Array.Find(methods, m => m.GetParameters().Length == words.Length - 3) ?? methods[0];
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            Type p = parameters[i].ParameterType;
            string word = i + 3 >= words.Length ? null : i == parameters.Length - 1 ? Rest(words, i + 3) : words[i + 3];
            if (word == null)
            {
                values[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : p.IsValueType ? Activator.CreateInstance(p) : null;
            }
            else
            {
                values[i] = p.IsEnum ? Enum.Parse(p, word) : p.IsAssignableFrom(typeof(string)) ? word : p.IsPrimitive ? Convert.ChangeType(word, p, CultureInfo.InvariantCulture) : null;
            }
        }
        object result = method.Invoke(method.IsStatic ? null : target, values);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(words[2] + ": " + result);
        }
    }
    catch (TargetInvocationException e)
    {
        Debug.LogException(e.InnerException);
    }
    catch (Exception e)
    {
        Console.WriteLine("cannot send " + words[2] + " to " + words[1] + ": " + e.Message);
    }
}

static object Value(Type type, object target, string name)
{
    MemberInfo[] members = type.GetMember(name, AllMembers);
    if (members.Length == 0)
    {
        throw new MissingMemberException(type.Name, name);
    }
    return members[0] is FieldInfo ? ((FieldInfo)members[0]).GetValue(target) : ((PropertyInfo)members[0]).GetValue(target);
}

// As in Unity, UI objects show and take clicks only under the canvas (here the object with the
// CanvasScaler); a button taken out of it (Transform.DetachChildren) stays active but unseen.
static bool OnCanvas(Component ui)
{
    Transform t = ui.transform;
    while (t != null && t.GetComponent<CanvasScaler>() == null)
    {
        t = t.parent;
    }
    return t != null;
}

static string Rest(string[] words, int start)
{
    return string.Join(" ", words, start, words.Length - start);
}
