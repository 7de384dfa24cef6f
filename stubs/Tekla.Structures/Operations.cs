// Stand-in for Tekla Structures' Open API (Tekla.Structures.Model.Operations): prompts go to standard
// output, and a selection filter is the file name.SObjGrp in the current folder.
using System;
using System.IO;
using System.Linq;

namespace Tekla.Structures.Model.Operations
{
    public static class Operation
    {
        public static void DisplayPrompt(string message)
        {
            Console.WriteLine(message);
        }

        /// <summary>
        /// True when every line of the filter, Name=... or Class=..., holds for the part.
        /// </summary>
        public static bool ObjectMatchesToFilter(ModelObject modelObject, string filterName)
        {
            Part part = modelObject as Part;
            string file = filterName + ".SObjGrp";
            if (part == null || string.IsNullOrEmpty(filterName) || !File.Exists(file))
            {
                return false;
            }
            return File.ReadAllLines(file).Where(line => line.Trim() != string.Empty).All(line =>
            {
                string[] rule = line.Split(new[] { '=' }, 2);
                string value = rule[0].Trim() == "Name" ? part.Name : rule[0].Trim() == "Class" ? part.Class : null;
                return rule.Length == 2 && value == rule[1].Trim();
            });
        }
    }
}
