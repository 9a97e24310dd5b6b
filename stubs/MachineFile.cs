// Stand-in support: reads and writes the machine file that the stand-ins serve.
using System;
using System.Collections.Generic;
using System.IO;

namespace SPMStubs
{
    /// <summary>
    /// The plain text file named by the environment variable SPM_MACHINE. Each line is a kind
    /// followed by its words; # starts a comment. No variable or no file: an empty machine.
    /// </summary>
    internal class MachineFile
    {
        private MachineFile()
        {
        }

        /// <summary>
        /// The path of the machine file, or null when the variable is not set.
        /// </summary>
        public static string Path
        {
            get { return Environment.GetEnvironmentVariable("SPM_MACHINE"); }
        }

        /// <summary>
        /// Every line of the file; none when there is no file.
        /// </summary>
        public static string[] ReadAllLines()
        {
            string path = Path;
            string[] lines = new string[0];
            if (!String.IsNullOrEmpty(path) && File.Exists(path))
            {
                lines = File.ReadAllLines(path);
            }
            return lines;
        }

        /// <summary>
        /// Splits a line into its words; a line of another kind gives null.
        /// </summary>
        public static string[] Split(string line, string kind)
        {
            string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            return (words.Length > 0 && words[0] == kind) ? words : null;
        }

        /// <summary>
        /// The lines of one kind, each split into its words (the kind first).
        /// </summary>
        public static List<string[]> Read(string kind)
        {
            List<string[]> list = new List<string[]>();
            string[] words = null;
            foreach (string line in ReadAllLines())
            {
                words = Split(line, kind);
                if (words != null)
                {
                    list.Add(words);
                }
            }
            return list;
        }
    }
}
