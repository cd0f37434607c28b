/*
 * Drives the game's scripts from a console: Main marks the platform as Android, passes its
 * arguments to GameActivity as icon URLs, builds the scene, then reads standard input one command
 * per line until it ends. It echoes each line, and a failing command prints its message instead of
 * ending the loop. Run splits a line into its command and the rest. The frames, load, show, hide,
 * click and print commands work on objects found by Scene.Find paths, while call and set reach a
 * class's member by reflection through Member, Target and Convert.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: the phone is Android, the scene is built, and each line of standard input is a command.
/// </summary>
public static class Program
{
    public static void Main(string[] iconURLs)
    {
        Application.platform = RuntimePlatform.Android;
        GameActivity.IconURLs.AddRange(iconURLs);
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            try
            {
                // Trimming keeps a line with leading spaces from giving an empty first word, which
                // Run would skip as a blank line.
                Run(line.Trim());
            }
            catch (Exception e)
            {
                // Any failing command, such as a bad number or a missing object, prints only its
                // message, and the loop goes on with the next line.
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    private static void Run(string line)
    {
        // For "call ADManager.OpenAd a" the command is "call", rest is "ADManager.OpenAd a" and
        // words is ["ADManager.OpenAd", "a"]; rest keeps its inner spaces for paths and counts.
        string command = line.Split(' ')[0];
        string rest = line.Substring(command.Length).Trim();
        string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (command)
        {
            case "":
                break;
            case "frames":
                // Zero or a negative count runs no frame; a count that is not a number throws
                // FormatException, which Main prints.
                for (int i = int.Parse(rest); i > 0; i--)
                {
                    PlayerLoop.RunFrame();
                }
                break;
            case "load":
                UnityEngine.SceneManagement.SceneManager.LoadScene(int.Parse(rest));
                Scene.Build();
                break;
            case "show":
            case "hide":
                // Going through SetActive runs OnEnable or OnDisable on the behaviours whose
                // active state in the hierarchy changes.
                Scene.Find(rest).SetActive(command == "show");
                break;
            case "click":
                (Scene.Find(rest).GetComponent<Button>() ?? throw new ArgumentException("no Button at " + rest)).onClick.Invoke();
                break;
            case "call":
                Call(words[0], words.Skip(1).ToArray());
                break;
            case "set":
                Set(words[0], words[1]);
                break;
            case "print":
                Print(Scene.Find(rest));
                break;
            default:
                throw new ArgumentException("unknown command " + command);
        }
    }

    // TYPE.MEMBER: a class in src/ or GameActivity.
    private static (Type type, string member) Member(string name)
    {
        // Splits at the last dot: "ADManager.Instance" gives type "ADManager" and member
        // "Instance"; without a dot the type name is empty and the member is the whole name.
        int dot = name.LastIndexOf('.');
        string typeName = name.Substring(0, Math.Max(dot, 0));
        Type type = typeof(ADManager).Assembly.GetType(typeName) ?? typeof(GameActivity).Assembly.GetType(typeName);
        return (type ?? throw new ArgumentException("no class " + typeName), name.Substring(dot + 1));
    }

    // Static members need no object; others run on the active object of that type.
    private static object Target(Type type, bool isStatic)
    {
        // An instance member runs on the first component of that type found on an active object;
        // inactive objects are skipped.
        return isStatic ? null : UnityEngine.Object.FindObjectOfType(type) ?? throw new ArgumentException("no active " + type.Name);
    }

    private static object Convert(string value, Type type)
    {
        // Invariant culture makes "0.5" parse the same on every locale; ChangeType only reaches
        // IConvertible types such as numbers, bool and string.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    private static void Call(string name, string[] args)
    {
        (Type type, string methodName) = Member(name);
        // The first public method with this name and argument count wins, and parameter types are
        // not compared, so with same-count overloads the conversion can fail.
        MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no method " + name + " with " + args.Length + " arguments");
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        // DoNotWrapExceptions lets the script's own exception, not a TargetInvocationException,
        // reach Main with its message.
        object result = method.Invoke(Target(type, method.IsStatic), BindingFlags.DoNotWrapExceptions, null, values, null);
        if (method.ReturnType != typeof(void))
        {
            Console.WriteLine(result);
        }
    }

    private static void Set(string name, string value)
    {
        (Type type, string fieldName) = Member(name);
        FieldInfo field = type.GetField(fieldName) ?? throw new ArgumentException("no field " + name);
        field.SetValue(Target(type, field.IsStatic), Convert(value, field.FieldType));
    }

    private static void Print(GameObject go)
    {
        Console.WriteLine($"{go.name}: activeSelf {go.activeSelf}, activeInHierarchy {go.activeInHierarchy}, position {go.transform.position}");
        // Each component other than the Transform prints its public instance fields, not its
        // properties, for example "  Text: text = 9".
        foreach (Component component in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            FieldInfo[] fields = component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
            Console.WriteLine($"  {component.GetType().Name}: " + string.Join(", ", fields.Select(f => f.Name + " = " + f.GetValue(component))));
        }
    }
}
