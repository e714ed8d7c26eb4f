/*
 * Runs the program in a fresh temporary folder with two .dat files, one of them in a subfolder,
 * and feeds one answer on standard input. Each test then checks the rewritten files and the
 * reports datFiles.txt, Guids.txt and DuplicateGuids.txt. Answer 1 blanks GUID lines, answer 2
 * only reports, answer 3 blanks repeats, and any other answer changes nothing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Talnefen.UnturnedGUID.Tests
{
    // Each test runs the built program as its own process, since it keeps its lists in static fields.
    public class ProgramTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty folder.
        /// </summary>
        readonly string dir = Directory.CreateTempSubdirectory().FullName;
        /// <summary>
        /// Two GUID lines out of order, with CRLF endings, so sorting and byte-exact preservation
        /// can both be checked.
        /// </summary>
        const string Same = "GUID 22\r\nGUID 11\r\nName\r\n";

        public void Dispose() => Directory.Delete(dir, true);

        string At(string name) => Path.Combine(dir, name);

        void Write(string a, string b)
        {
            Directory.CreateDirectory(At("sub"));
            File.WriteAllText(At("a.dat"), a);
            File.WriteAllText(At("sub/b.dat"), b);
        }

        string[] Read(string name) => File.ReadAllLines(At(name));

        void Run(string answer)
        {
            // The working directory is the temp folder, so the program searches and writes only
            // there.
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Program.dll"))
            { WorkingDirectory = dir, RedirectStandardInput = true, RedirectStandardOutput = true };
            using var process = Process.Start(start);
            process.StandardInput.WriteLine(answer);
            // Closing input ends what the program can read, and draining output before WaitForExit
            // keeps a full pipe from blocking it.
            process.StandardInput.Close();
            process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }

        [Fact]
        public void Answer1BlanksEveryLineMentioningGuid()
        {
            // GUID, guid and Guid are all blanked, which shows the match ignores case.
            Write("GUID 11\nName A\nold guid note\n", "Id 5\nGuid 22\n");
            Run("1");
            Assert.Equal(new[] { "", "Name A", "" }, Read("a.dat"));
            Assert.Equal(new[] { "Id 5", "" }, Read("sub/b.dat"));
        }

        [Fact]
        public void Answer2ListsSortedGuidsAndEachRepeat()
        {
            Write(Same, Same);
            File.WriteAllText(At("notes.txt"), "GUID 33\n");
            Run("2");
            string[] listed = Read("datFiles.txt");
            // Paths are relative with "./", and are sorted here because the listing order is not
            // checked.
            Assert.Equal(new[] { "./a.dat", "./sub/b.dat" }, listed.OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal(new[] { "GUID 11", "GUID 22" }, Read("Guids.txt"));
            // Both GUIDs in the later file repeat earlier ones, so its path appears once per
            // repeated line.
            Assert.Equal(new[] { listed[1], listed[1] }, Read("DuplicateGuids.txt"));
            // Answer 2 only reports: the files keep their exact bytes, line endings included.
            Assert.Equal(Same, File.ReadAllText(At("a.dat")));
            Assert.Equal(Same, File.ReadAllText(At("sub/b.dat")));
        }

        [Fact]
        public void Answer3BlanksRepeatsInTheLaterFile()
        {
            Write(Same, Same);
            Run("3");
            string[] listed = Read("datFiles.txt");
            Assert.Equal(Same, File.ReadAllText(At(listed[0])));
            Assert.Equal(new[] { "", "", "Name" }, Read(listed[1]));
        }

        [Fact]
        public void OtherAnswerChangesNoFileAndWritesEmptyLists()
        {
            Write(Same, Same);
            Run("");
            Assert.Equal(Same, File.ReadAllText(At("a.dat")));
            Assert.Equal(Same, File.ReadAllText(At("sub/b.dat")));
            // The report files are still created, only empty.
            Assert.Empty(Read("Guids.txt"));
            Assert.Empty(Read("DuplicateGuids.txt"));
        }
    }
}
