using System;
using System.IO;
using System.Linq;
using System.Reflection;
using centrafuse.Plugins;

/// <summary>
/// Does the host's part: loads the plug-in from this folder, prints the device name it lists,
/// then calls the ICFRadio member named on each line of standard input with the arguments after it.
/// </summary>
class Program
{
    static void Main()
    {
        string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
        Type type = Assembly.LoadFrom(Path.Combine(folder, "BRISARIARadio.dll")).GetExportedTypes()
            .First(t => typeof(ICFRadio).IsAssignableFrom(t));
        ICFRadio radio = (ICFRadio)Activator.CreateInstance(type);
        Console.WriteLine(radio.RadioDevice);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            MethodInfo method = typeof(ICFRadio).GetMethod(words[0]);
            if (method == null || method.GetParameters().Length != words.Length - 1)
            {
                Console.WriteLine(words[0] + ": unknown, or wrong number of arguments");
                continue;
            }
            object[] arguments = method.GetParameters().Select((p, i) => p.ParameterType.IsEnum
                ? Enum.Parse(p.ParameterType, words[i + 1])
                : Convert.ChangeType(words[i + 1], p.ParameterType)).ToArray();
            object result = method.Invoke(radio, arguments);
            Console.WriteLine(words[0] + ": " + (method.ReturnType == typeof(void) ? "done" : result ?? "null"));
        }
    }
}
