/*
 * Builds the city scene, then reads standard input until it ends, treating each line as one
 * command. Run takes the first word as the command and the rest as arguments, and its reply is
 * printed. Run looks up the first argument as a live object by name. Show turns a component's
 * public fields and declared properties into text for the show command.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the city scene, then runs the commands typed on standard input, one a line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        CityScene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Only malformed numbers and missing arguments become "cannot read"; any other
            // exception ends the program.
            try
            {
                Console.WriteLine(words.Length > 0 ? Run(words[0], words.Skip(1).ToArray()) : "");
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException)
            {
                Console.WriteLine("cannot read " + line);
            }
        }
    }

    static string Run(string command, string[] args)
    {
        GameObject named = args.Length > 0 ? GameObject.Find(args[0]) : null;
        switch (command)
        {
            case "frames":
                Scene.Frames(int.Parse(args[0]));
                return "ran " + args[0] + " frames";
            case "key":
                // The words are rejoined and then split on commas, so "key left shift,space" holds
                // "left shift" and "space" for one frame.
                Scene.Frame(string.Join(" ", args).Split(','));
                return "held " + string.Join(" ", args) + " for a frame";
            // When no live object has the name, the guarded cases fall through to the plain type,
            // move and show cases, which answer "no object named".
            case "type" when named?.GetComponent<InputField>() != null:
                named.GetComponent<InputField>().text = string.Join(" ", args.Skip(1));
                return "typed into " + args[0];
            case "click":
                foreach (MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
                {
                    // Only public instance methods declared on the behaviour's own class count.
                    // The first match in FindObjectsOfType order wins, and it is called with no
                    // arguments.
                    MethodInfo method = behaviour.GetType().GetMethod(args[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                    if (method != null)
                    {
                        method.Invoke(behaviour, null);
                        return "clicked " + args[0];
                    }
                }
                return "no button calls " + args[0];
            case "move" when named != null:
                // Coordinates are read with the invariant culture, so "1.5" works under any
                // locale; giving fewer than three coordinates yields "cannot read".
                named.transform.position = new Vector3(float.Parse(args[1], CultureInfo.InvariantCulture), float.Parse(args[2], CultureInfo.InvariantCulture), float.Parse(args[3], CultureInfo.InvariantCulture));
                return "moved " + args[0];
            case "show" when named != null:
                // Lists only components on the named object itself, not its children, and skips
                // its Transform.
                return named.name + " at " + named.transform.position + " turned " + named.transform.eulerAngles + string.Concat(named.GetComponentsInChildren<Component>().Where(c => c.gameObject == named && !(c is Transform)).Select(Show));
            case "type":
            case "move":
            case "show":
                return "no object named " + string.Join(" ", args.Take(1));
            default:
                return "unknown command " + command;
        }
    }

    static string Show(Component component)
    {
        // Fields include inherited public ones, such as enabled on a Behaviour. Properties are
        // limited to those the class declares, so gameObject, transform and name are left out.
        var members = component.GetType().GetFields().Select(f => (f.Name, f.GetValue(component)))
            .Concat(component.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(p => (p.Name, p.GetValue(component))));
        // Arrays print as their space-separated elements in brackets; a null value prints nothing
        // after the equals sign.
        return "\n  " + component.GetType().Name + ":" + string.Concat(members.Select(m => " " + m.Name + "=" + (m.Item2 is Array list ? "[" + string.Join(" ", list.Cast<object>()) + "]" : m.Item2)));
    }
}
