/*
 * Recursively collects files under the working directory whose path contains ".dat", writes that
 * list to datFiles.txt, then acts on the menu choice read from the console. Any line containing
 * "guid" in any case counts as a GUID line. Choice 1 blanks every such line. Choices 2 and 3
 * record each distinct GUID line in order and log the path of each file that repeats one; choice 3
 * also blanks the repeats. Guids.txt and DuplicateGuids.txt are written whatever the choice, so
 * they are empty after choice 1 or unknown input.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace Talnefen.UnturnedGUID
{
    class Program
    {
        static List<string> datFiles = new List<string>();
        static string[] lines = null;
        /// <summary>
        /// Lines are compared by their whole exact text, so the same GUID with different spacing or
        /// casing counts as distinct.
        /// </summary>
        static SortedSet<string> Guids = new SortedSet<string>();
        /// <summary>
        /// One entry per repeated line, so a path can appear several times.
        /// </summary>
        static List<string> DuplicateGuids = new List<string>();

        static void Main(string[] args)
        {
            Search("./");
            File.WriteAllLines("./datFiles.txt", datFiles);

            Console.OutputEncoding = Encoding.UTF8;
            Console.WriteLine("Выбери один из вариантов:");
            Console.WriteLine("1. Очистка GUID во всех файлах");
            Console.WriteLine("2. Поиск дубликатов (вывод в файл DuplicateGuids.txt)");
            Console.WriteLine("3. Поиск дубликатов и удаление файлов (вывод в файл DuplicateGuids.txt)");

            string choice = Console.ReadLine();
            switch (choice)
            {
                case "1":
                    foreach (var f in datFiles)
                    {
                        lines = File.ReadAllLines(f);
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (lines[i].ToLower().Contains("guid"))
                            {
                                // Blanked rather than removed, so the file keeps its line count.
                                lines[i] = "";
                            }
                        }
                        File.WriteAllLines(f, lines);
                    }
                    break;
                case "3":
                case "2":
                    foreach (var f in datFiles)
                    {
                        lines = File.ReadAllLines(f);
                        bool blanked = false;
                        for (int i = 0; i < lines.Length; i++)
                        {
                            if (lines[i].ToLower().Contains("guid"))
                            {
                                // With file A holding "GUID x" followed by file B holding "GUID
                                // x", A's line is added and B's is rejected, so B is logged and,
                                // for choice 3, B's line is blanked.
                                if (!Guids.Add(lines[i]))
                                {
                                    DuplicateGuids.Add(f);
                                    if (choice == "3")
                                    {
                                        lines[i] = "";
                                        blanked = true;
                                        continue;
                                    }
                                }
                            }
                        }
                        // Files are rewritten only for choice 3 and only if a line changed.
                        if (choice != "3" || !blanked) continue;
                        File.WriteAllLines(f, lines);
                    }
                    break;
            }
            File.WriteAllLines("./Guids.txt", Guids);
            File.WriteAllLines("./DuplicateGuids.txt", DuplicateGuids);
        }
        static void Search(string path)
        {
            List<string> files = Directory.GetFiles(path).ToList();
            // The match is a substring test on the full path, not a check of the extension.
            datFiles.AddRange(files.FindAll(file => file.Contains(".dat")));
            List<string> directories = Directory.GetDirectories(path).ToList();
            foreach (var dir in directories)
            {
                Search(dir);
            }
        }
    }
}
