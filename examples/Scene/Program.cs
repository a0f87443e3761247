// The start: loads the scene, runs the frame loop, and reads typed lines from standard input, each standing for a
// player's tap or a typed console line:
//   wait SECONDS                      runs the game for that long
//   COMMAND [ARGS]                    a DebugConsole command line
//   TYPE MEMBER[.MEMBER...] [ARGS]    calls a public method (or reads, or with ARGS sets, a property or field) of the
//                                     scene's component of that type, or the type's static member, and prints the value;
//                                     a path steps from a GameObject to its component named by type, an argument in
//                                     double quotes is one argument, and an argument in braces is read as JSON
// Start with --offline to make the server unreachable.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Assets.Scripts.Items;
using PlayFab;
using UnityEngine;

public static class Program
{
    const float Frame = 0.05f;

    public static void Main(string[] args)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayFabSettings.Unreachable |= args.Contains("--offline");
        EngineLoop.RealTime = true;
        var scene = SceneBuilder.Build();
        EngineLoop.Run(1f, Frame);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Run(scene, line);
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("! " + inner.GetType().Name + ": " + inner.Message);
            }
            EngineLoop.Step(Frame);
        }
    }

    static void Run(Scene scene, string line)
    {
        // An argument in double quotes is one argument, without the quotes.
        var words = Regex.Matches(line, "\"([^\"]*)\"(?!\\S)|\\S+").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
        if (words[0] == "wait")
        {
            EngineLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture), Frame);
            return;
        }
        if (DebugConsole.IsCommand(line))
        {
            Console.WriteLine("= " + Describe(DebugConsole.Run(line), 0));
            return;
        }
        var type = TypeNamed(words[0]);
        // Not a component of the scene: a plain object (such as a shop transaction) is made new; else the type's statics.
        object target = scene.Find(type) ?? (typeof(Component).IsAssignableFrom(type) || type.GetConstructor(Type.EmptyTypes) == null ? null : Activator.CreateInstance(type));
        var path = words[1].Split('.');
        for (var i = 0; i < path.Length - 1; i++)
        {
            target = Get(target, ref type, path[i]);
            if (target == null)
            {
                Console.WriteLine("= null");
                return;
            }
        }
        var name = path[path.Length - 1];
        var values = words.Skip(2).ToArray();
        var flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance | BindingFlags.Static);
        var method = type.GetMethods(flags).Where(m => m.Name == name && m.GetParameters().Length >= values.Length)
            .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
        if (method != null)
        {
            var parameters = method.GetParameters();
            var result = method.Invoke(target, parameters.Select((p, i) => i < values.Length ? Convert(scene, values[i], p.ParameterType) : p.HasDefaultValue ? p.DefaultValue : null).ToArray());
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine("= " + Describe(result, 0));
            }
            return;
        }
        if (values.Length > 0)
        {
            var property = type.GetProperty(name, flags);
            var field = type.GetField(name, flags);
            var valueType = property != null ? property.PropertyType : field.FieldType;
            var value = Convert(scene, string.Join(" ", values), valueType);
            if (property != null) property.SetValue(target, value); else field.SetValue(target, value);
            return;
        }
        Console.WriteLine("= " + Describe(Get(target, ref type, name), 0));
    }

    static object Get(object target, ref Type type, string name)
    {
        object value;
        int index;
        if (target is IDictionary)
        {
            value = ((IDictionary)target)[name];
        }
        else if (int.TryParse(name, out index))
        {
            value = ((IEnumerable)target).Cast<object>().ElementAt(index);
        }
        else if (target is GameObject && type.GetProperty(name) == null)
        {
            value = ((GameObject)target).GetComponent(TypeNamed(name));
        }
        else
        {
            var flags = BindingFlags.Public | BindingFlags.Static | (target == null ? 0 : BindingFlags.Instance);
            var property = type.GetProperty(name, flags);
            value = property != null ? property.GetValue(target) : type.GetField(name, flags).GetValue(target);
        }
        type = value == null ? typeof(object) : value.GetType();
        return value;
    }

    static Type TypeNamed(string name)
    {
        return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == name);
    }

    static object Convert(Scene scene, string text, Type type)
    {
        if (type == typeof(string)) return text;
        if (type.IsEnum) return Enum.Parse(type, text, true);
        if (type == typeof(Vector3))
        {
            var p = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(p[0], p[1], p.Length > 2 ? p[2] : 0);
        }
        if (typeof(BaseItem).IsAssignableFrom(type)) return ShopManager.instance.AllItemsDictionary[text];
        if (typeof(Component).IsAssignableFrom(type)) return scene.Find(TypeNamed(text));
        if (text.StartsWith("{")) return Newtonsoft.Json.JsonConvert.DeserializeObject(text, type);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// A value as text: plain values as they print, objects as their public fields and properties, lists one item a line.
    /// </summary>
    public static string Describe(object value, int depth)
    {
        if (value == null) return "null";
        var type = value.GetType();
        var obj = value as UnityEngine.Object;
        if (obj != null) return obj.name + (value is GameObject ? (((GameObject)value).activeSelf ? " (active)" : " (inactive)") : string.Empty);
        if (value is string || type.IsPrimitive || type.IsEnum || value is DateTime || value is TimeSpan || type.Namespace == "UnityEngine") return System.Convert.ToString(value, CultureInfo.InvariantCulture);
        if (depth > 1) return type.Name;
        var dictionary = value as IDictionary;
        if (dictionary != null) return "{" + string.Join(", ", dictionary.Keys.Cast<object>().Select(k => k + ": " + Describe(dictionary[k], depth + 1))) + "}";
        var list = value as IEnumerable;
        if (list != null)
        {
            var items = list.Cast<object>().ToList();
            return "[" + items.Count + "]" + string.Concat(items.Select(i => "\n  " + new string(' ', depth * 2) + Describe(i, depth + 1)));
        }
        var members = type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType))
            .Select(f => f.Name + "=" + Describe(f.GetValue(value), depth + 1))
            .Concat(type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 0)
            .Select(p => p.Name + "=" + Describe(p.GetValue(value), depth + 1)));
        return "{ " + string.Join(", ", members) + " }";
    }
}
