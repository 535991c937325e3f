// The Player's commands: scene, wait, click, type, call and show, on objects named by a path of
// object names from a scene root, joined by '/'.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Each command is a word, then usually an object path, with any error turned into a printed
    /// message; Find, Click, Type, Call and Show can also be called on their own.
    /// </summary>
    public static class Commands
    {
        /// <summary>Runs one command line; returns the seconds the Player must let run before the next.</summary>
        public static float Run(string line, TextWriter output)
        {
            // The line splits into at most three words: the command, the path, and the remaining
            // text kept whole, so "type Root/Name hello world" types "hello world".
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return 0f;
            // Any failure here, such as a missing argument (words[1] out of range), a bad number
            // or no object at the path, is printed and costs no time, so one bad line never stops
            // the Player.
            try
            {
                switch (words[0])
                {
                    case "scene":
                        Host.LoadScene(words[1]);
                        return 0f;
                    case "wait":
                        // This is the only case whose delay comes from the input; the invariant
                        // culture makes "0.5" mean half a second whatever the machine's locale.
                        return float.Parse(words[1], CultureInfo.InvariantCulture);
                    case "click":
                        output.WriteLine(Click(Find(words[1])));
                        return 0f;
                    case "type":
                        Type(Find(words[1]), words.Length > 2 ? words[2] : "");
                        return 0f;
                    case "call":
                        // Call needs a fourth field, so the line is split again: "call Root/Box
                        // SetValue 3 red" gives method "SetValue" and arguments "3" and "red".
                        string[] call = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                        object result = Call(Find(call[1]), call[2], call.Length > 3 ? call[3].Split(' ') : new string[0]);
                        // A void method comes back from Call as null, so it prints nothing.
                        if (result != null) output.WriteLine(result);
                        return 0f;
                    case "show":
                        // With no path, every scene root is listed.
                        Show(words.Length > 1 ? Find(words[1]) : null, output);
                        return 0f;
                    default:
                        output.WriteLine("unknown command: " + words[0]);
                        return 0f;
                }
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside the invoked method in
                // TargetInvocationException, so the inner message is the script's own error.
                output.WriteLine(e is TargetInvocationException ? e.InnerException.Message : e.Message);
                return 0f;
            }
        }

        /// <summary>
        /// The active object at a path of names from a scene root; "name#n" is the n-th (from 0) of the
        /// active children of that name, such as clones of one template.
        /// </summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            // The root must be active in the hierarchy; for each later name only the child's own
            // active flag is checked, which together means every object on the path is active.
            Transform t = Host.Roots.Where(r => r.activeInHierarchy && r.name == names[0]).Select(r => r.transform).FirstOrDefault();
            for (int i = 1; t != null && i < names.Length; i++)
            {
                string[] name = names[i].Split('#');
                // A name with no "#" takes the first match; int.Parse throws on a bad index, and
                // Run prints that.
                int skip = name.Length > 1 ? int.Parse(name[1]) : 0;
                Transform next = null;
                foreach (Transform child in t)
                {
                    // Only active children with that name count down skip, and the test runs
                    // before the decrement: "Item#2" passes two matches and takes the third.
                    if (child.name == name[0] && child.gameObject.activeSelf && skip-- == 0) { next = child; break; }
                }
                // With no match, t becomes null, the loop ends and the exception below names the
                // whole path.
                t = next;
            }
            if (t == null) throw new ArgumentException("no active object at " + path);
            return t.gameObject;
        }

        /// <summary>A tap: nothing happens when the button is inactive or not interactable.</summary>
        public static string Click(GameObject go)
        {
            Button button = go.GetComponents<Button>().FirstOrDefault();
            if (button == null) return "no button at " + go.name;
            // A missing button and a disabled one give different messages, and neither invokes
            // anything.
            if (!go.activeInHierarchy || !button.enabled || !button.interactable) return "not interactable: " + go.name;
            // The listeners are invoked directly, without any pointer event.
            button.onClick.Invoke();
            return "clicked " + go.name;
        }

        public static void Type(GameObject go, string text)
        {
            InputField input = go.GetComponents<InputField>().FirstOrDefault();
            if (input == null) throw new ArgumentException("no input field at " + go.name);
            input.text = text;
        }

        /// <summary>Calls a public method of a script on the object, as a button wired in a scene would.</summary>
        public static object Call(GameObject go, string method, string[] args)
        {
            // Components are searched in GetComponents order, and the first public instance method
            // matching both name and argument count is invoked; if its arguments fail to convert,
            // the exception is raised and no other overload is tried.
            foreach (Component c in go.GetComponents<Component>())
            {
                foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != method || ps.Length != args.Length) continue;
                    object[] values = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        Type pt = ps[i].ParameterType;
                        // Enums are parsed by member name, anything else goes through
                        // Convert.ChangeType with the invariant culture, so "2.5" gives a float
                        // 2.5.
                        values[i] = pt.IsEnum ? Enum.Parse(pt, args[i]) : Convert.ChangeType(args[i], pt, CultureInfo.InvariantCulture);
                    }
                    return m.Invoke(c, values);
                }
            }
            // Reached only when no component has a public instance method with that name and
            // argument count.
            throw new ArgumentException("no public method " + method + " with " + args.Length + " arguments at " + go.name);
        }

        /// <summary>Prints the active objects under an object (or every scene root) with what they show.</summary>
        public static void Show(GameObject go, TextWriter output)
        {
            if (go != null) Show(go.transform, 0, output);
            else foreach (GameObject root in Host.Roots) Show(root.transform, 0, output);
        }

        static void Show(Transform t, int depth, TextWriter output)
        {
            // An inactive object is left out with its whole subtree.
            if (!t.gameObject.activeSelf) return;
            // Components whose description is null add nothing, so a plain object prints only its
            // indented name.
            string shown = string.Join(" ", t.gameObject.GetComponents<Component>().Select(Describe).Where(s => s != null));
            // Indent is two spaces per level: a grandchild of the start object begins with four
            // spaces.
            output.WriteLine(new string(' ', depth * 2) + t.name + (shown.Length > 0 ? " " + shown : ""));
            foreach (Transform child in t) Show(child, depth + 1, output);
        }

        static string Describe(Component c)
        {
            switch (c)
            {
                // Every object has a Transform, so it is never listed.
                case Transform _: return null;
                case Text text: return "text=\"" + text.text + "\"";
                case InputField input: return "input=\"" + input.text + "\"" + (input.interactable ? "" : " (locked)");
                // An Image appears only when it has a sprite.
                case Image image: return image.sprite ? "sprite=" + image.sprite.name : null;
                case Button button: return button.interactable ? "[button]" : "[button, not interactable]";
                case Slider slider: return "value=" + slider.value;
                case Dropdown dropdown: return "options=" + string.Join("|", dropdown.options.Select(o => o.text)) + " value=" + dropdown.value;
                // A CanvasGroup appears only when partly faded: alpha 0.5 prints "alpha=0.5", and
                // 1 prints nothing.
                case CanvasGroup group: return group.alpha < 1f ? "alpha=" + group.alpha.ToString("0.##", CultureInfo.InvariantCulture) : null;
                // Components defined in Host's own assembly are hidden; any other unlisted type is
                // shown by its short name in angle brackets.
                default: return c.GetType().Assembly == typeof(Host).Assembly ? null : "<" + c.GetType().Name + ">";
            }
        }
    }
}
