using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

// The tests share the exe's folder, the exports under src/bin and the printer queues.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace tests
{
    /// <summary>
    /// The places the program works in on this machine: the exe's folder under src/bin/Debug, the
    /// exports in src/bin, and the printer queues' folders (stubs/printer).
    /// </summary>
    static class Machine
    {
        public static readonly String Root = findRoot();

        public static readonly String ExeFolder = Path.Combine(Root, "src", "bin", "Debug");

        static String findRoot()
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(folder.FullName, "src", "print_listener.csproj")))
            {
                folder = folder.Parent;
            }
            return folder.FullName;
        }

        /// <summary>
        /// A request of tests/requests. The exe's folder becomes the current one, as where the
        /// program runs, and the PDFs exported before are deleted: past twenty, the trim of old
        /// exports takes the new ones too.
        /// </summary>
        public static String request(String name)
        {
            Directory.SetCurrentDirectory(ExeFolder);
            foreach (String export in Directory.GetFiles("..", "*.pdf"))
            {
                File.Delete(export);
            }
            return File.ReadAllText(Path.Combine(Root, "tests", "requests", name));
        }

        public static String[] exports()
        {
            return Directory.GetFiles(Path.Combine(Root, "src", "bin"), "_*_.pdf").OrderBy(f => f).ToArray();
        }

        public static String[] queue(String printer)
        {
            return Directory.GetFiles("/var/spool/print_listener/" + printer);
        }

        /// <summary>
        /// The exports written since before, oldest first, as their text with white space folded.
        /// </summary>
        public static String[] newExportTexts(String[] before)
        {
            return exports().Except(before).Select(f => Regex.Replace(run("pdftotext", "\"" + f + "\" -"), @"\s+", " ")).ToArray();
        }

        /// <summary>
        /// The files that arrive at a printer's queue after before: waits for count of them, then a
        /// little more to see that no other arrives.
        /// </summary>
        public static String[] printed(String printer, String[] before, int count)
        {
            for (int i = 0; i < 120 && queue(printer).Except(before).Count() < count; i++)
            {
                Thread.Sleep(500);
            }
            Thread.Sleep(3000);
            return queue(printer).Except(before).ToArray();
        }

        /// <summary>
        /// Whether the printed PDF's first page has any dark pixel.
        /// </summary>
        public static bool hasInk(String pdf)
        {
            String png = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            run("pdftoppm", "-r 30 -png -singlefile \"" + pdf + "\" " + png);
            using (Bitmap bitmap = new Bitmap(png + ".png"))
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    for (int y = 0; y < bitmap.Height; y++)
                    {
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// What the action writes on the console.
        /// </summary>
        public static String console(Action action)
        {
            StringWriter console = new StringWriter();
            TextWriter output = Console.Out;
            Console.SetOut(console);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(output);
            }
            return console.ToString();
        }

        static String run(String program, String arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                String output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }
    }
}
