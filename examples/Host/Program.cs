// The example host: does Unity's part for the game's scripts. It loads the scenes, runs frames of
// 1/30 s and delivers the player's taps, read as commands from standard input, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

/// <summary>
/// Reads one command per input line and drives Engine, SceneManager and PlayerPrefs from it. Every
/// command goes through Run, which turns any exception into a printed message so the loop keeps
/// going.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start, again for an unknown first word, and after every failed command.
    /// </summary>
    const string Usage = "commands: load SCENE | open PREFAB | click OBJECT METHOD [ARG] | mouse X Y | wait SECONDS"
        + " | set Type.member VALUE | pref KEY VALUE | show [OBJECT]";

    public static void Main()
    {
        // The scene builders must be registered with Engine before the first LoadScene names one
        // of them.
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        // One frame steps the freshly loaded main menu before the first command is read.
        Engine.Frame();
        Console.WriteLine(Usage);
        // The loop ends when standard input ends and ReadLine returns null.
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
    }

    public static void Run(string line)
    {
        // The count of 4 keeps the rest of the line in the fourth word, spaces included. For
        // example, "set Hud.title Round 2 now" gives "set", "Hud.title", "Round" and "2 now",
        // which Set joins back into "Round 2 now".
        string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        // Any failure lands in the catch below: a missing word (index out of range), a number that
        // won't parse, an unknown object or type, or an exception from a game script.
        try
        {
            // A blank line splits into no words; it maps to "" and is ignored.
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": return;
                case "load": SceneManager.LoadScene(w[1]); Engine.Frame(); break;
                // Prefabs only holds what the last scene builder that called Scenes.Container
                // registered, so other names throw KeyNotFoundException.
                case "open": Object.Instantiate(Scenes.Prefabs[w[1]]); Engine.Frame(); break;
                // The target must be active. The optional fourth word is converted to the method's
                // parameter type by Click.
                case "click": Click(Find(w[1], true), w[2], w.Length > 3 ? w[3] : null); Engine.Frame(); break;
                // Only moves the pointer; unlike load, open and click, no frame is run.
                case "mouse": Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0f); break;
                // Lets game time pass, so timers and tweens advance without any input.
                case "wait": Engine.Run(Number(w[1])); break;
                // The words after the member name are joined back with single spaces, so a value
                // may contain spaces.
                case "set": Set(w[1], string.Join(" ", w.Skip(2))); break;
                case "pref": Pref(w[1], string.Join(" ", w.Skip(2))); break;
                case "show": if (w.Length > 1) Show(w[1]); else ShowAll(); break;
                default: Console.WriteLine(Usage); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("?? " + e.Message + "\n" + Usage);
        }
    }

    /// <summary>
    /// Invariant culture means "0.5" parses the same on every machine, and "0,5" is rejected.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>The active object of that name, or with inactive ones too.</summary>
    public static GameObject Find(string name, bool activeOnly)
    {
        // Takes the first match in Engine.Objects order. With activeOnly false, inactive objects
        // match as well.
        GameObject found = Engine.Objects.FirstOrDefault(o => o.name == name && (o.activeInHierarchy || !activeOnly));
        // The message reaches the user through Run's catch.
        if (found == null) throw new ArgumentException("no " + (activeOnly ? "active " : "") + "object named " + name);
        return found;
    }

    /// <summary>What a button does: a message to the object, with a number or the named object as its argument.</summary>
    static void Click(GameObject target, string method, string arg)
    {
        // Without an argument the method is called with none.
        if (arg == null)
        {
            target.SendMessage(method);
            return;
        }
        // Looks for the first one-parameter method of that name, public or not, across the
        // object's components in component order, and takes its parameter type. If none is found,
        // the argument is sent as a float.
        Type wanted = target.GetComponents<Component>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
        target.SendMessage(method, Value(arg, wanted ?? typeof(float)));
    }

    static object Value(string text, Type type)
    {
        // A GameObject parameter is given as the name of an active object.
        if (type == typeof(GameObject)) return Find(text, true);
        // A component parameter is given as the name of an active object; the first component on
        // it of that type is used, and First throws if there is none.
        if (typeof(Component).IsAssignableFrom(type)) return Find(text, true).GetComponents<Component>().First(type.IsInstanceOfType);
        // Enum values are given by member name, for example "attack" for AIState.
        if (type.IsEnum) return Enum.Parse(type, text);
        // Everything else goes through Convert in invariant culture, so "3" becomes 3 for an int
        // and "true" becomes true for a bool.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>The inspector: a static field, or a field of the type's singleton (instance, _instance, Share).</summary>
    static void Set(string target, string value)
    {
        // Splits at the last dot, so the type part may itself contain dots. Text without a dot
        // makes Substring throw, and Run reports it.
        int dot = target.LastIndexOf('.');
        Type type = FindType(target.Substring(0, dot));
        // Takes the first member with that name. If none exists, indexing the empty array throws.
        MemberInfo member = type.GetMember(target.Substring(dot + 1), BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)[0];
        object owner = null;
        // A static field or static property needs no owner object.
        if (!(member is FieldInfo f ? f.IsStatic : ((PropertyInfo)member).GetMethod.IsStatic))
        {
            // Tries the static property, then the static field, for each of the names instance,
            // _instance and Share, in that order, and uses the first non-null value. First throws
            // if none of them is set.
            owner = new[] { "instance", "_instance", "Share" }.Select(n => type.GetProperty(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null)
                ?? type.GetField(n, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null)).First(o => o != null);
        }
        if (member is FieldInfo field) field.SetValue(owner, Value(value, field.FieldType));
        else ((PropertyInfo)member).SetValue(owner, Value(value, ((PropertyInfo)member).PropertyType));
    }

    static Type FindType(string name)
    {
        // Returns the type from the first loaded assembly that has this full name. The name must
        // include any namespace, and First throws when no assembly has it.
        return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).First(t => t != null);
    }

    static void Pref(string key, string value)
    {
        // Whole numbers are saved as ints, anything else as a string. For example, "pref Coins
        // 900" calls SetInt, while "pref Ratio 0.5" saves the text "0.5".
        if (int.TryParse(value, out int number)) PlayerPrefs.SetInt(key, number);
        else PlayerPrefs.SetString(key, value);
    }

    static string Path(GameObject o)
    {
        // Builds the path by recursing up the parents, for example "HUD/CoinsWidget/Coins".
        return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
    }

    static string Format(object value)
    {
        // Unity objects print by name; the null test goes through UnityEngine.Object's own
        // equality operator.
        if (value is Object o) return o == null ? "null" : o.name;
        // At most three decimals: 0.33333 prints as "0.333" and 2 prints as "2".
        if (value is float f) return f.ToString("0.###", CultureInfo.InvariantCulture);
        // Collections print element by element, recursively; strings are excluded because they are
        // enumerable too.
        if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        // Strings are quoted so that an empty text shows as "" instead of nothing.
        return value == null ? "null" : value is string ? "\"" + value + "\"" : value.ToString();
    }

    /// <summary>Each active object that shows something, with what it shows.</summary>
    static void ShowAll()
    {
        // Works on a copied array of the objects active at this moment.
        foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToArray())
        {
            string shown = string.Join("; ", o.GetComponents<Component>().Select(Shows).Where(s => s != null));
            // Objects whose components show nothing are left out.
            if (shown.Length > 0) Console.WriteLine(Path(o) + ": " + shown);
        }
    }

    /// <summary>
    /// The first matching case wins. Null means the component has nothing worth printing, which
    /// ShowAll filters out.
    /// </summary>
    static string Shows(Component c)
    {
        switch (c)
        {
            case UILabel label: return "label " + Format(label.text);
            case UnityEngine.UI.Text text: return "text " + Format(text.text);
            // The colour is added only when it isn't plain white.
            case UISprite sprite: return "sprite " + sprite.spriteName + " fill " + Format(sprite.fillAmount) + (sprite.color == Color.white ? "" : " " + sprite.color);
            case UISlider slider: return "slider " + Format(slider.value);
            case UIButton button: return "button " + (button.isEnabled ? "enabled " : "disabled ") + button.defaultColor;
            // A UI Button is reported only when it can't be pressed.
            case UnityEngine.UI.Button button: return button.interactable ? null : "button not interactable";
            case UnityEngine.UI.Image image: return image.color == Color.white ? null : "image " + image.color;
            case Collider collider: return collider.enabled ? null : "collider off";
            // Only enabled tweeners are listed.
            case UITweener tween: return tween.enabled ? "tween " + tween.GetType().Name : null;
            case iTween tween: return "iTween " + tween.method;
            default: return null;
        }
    }

    /// <summary>An object's place, state, public fields and Animator parameters; or a type's static fields.</summary>
    static void Show(string name)
    {
        // Looks up the name among objects, active or not, before trying it as a type name.
        GameObject o = Engine.Objects.FirstOrDefault(x => x.name == name);
        if (o == null)
        {
            Type type = FindType(name);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public)) Console.WriteLine("  " + f.Name + " = " + Format(f.GetValue(null)));
            // Property getters are excluded as special names. Every listed method is actually
            // invoked, so "show GameConstants" runs getCoins and prints its result.
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public).Where(m => m.GetParameters().Length == 0 && m.ReturnType != typeof(void) && !m.IsSpecialName))
            {
                Console.WriteLine("  " + m.Name + "() = " + Format(m.Invoke(null, null)));
            }
            return;
        }
        // Position and rotation are world values; scale is local.
        Console.WriteLine(Path(o) + (o.activeInHierarchy ? " active" : " inactive") + " tag " + o.tag + " position " + o.transform.position
            + " rotation " + o.transform.eulerAngles + " scale " + o.transform.localScale);
        for (int i = 0; i < o.transform.childCount; i++)
        {
            GameObject child = o.transform.GetChild(i).gameObject;
            // Reports the child's own active flag, not its state in the hierarchy.
            Console.WriteLine("  child " + child.name + (child.activeSelf ? " active" : " inactive"));
        }
        foreach (Component c in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            Console.WriteLine("  " + c.GetType().Name + (Shows(c) == null ? "" : ": " + Shows(c)));
            // Lists only public instance fields, not properties.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
            if (c is Animator animator)
            {
                foreach (var p in animator.Parameters) Console.WriteLine("    " + p.Key + " = " + Format(p.Value));
            }
        }
    }
}
