/*
 * Exercises the program from outside and through its configuration and window code. One test
 * starts the built print_listener.exe under mono and posts bill and department requests to its
 * local HTTP listener, counting the PDFs that arrive. Other tests load a printer alias from
 * test.txt, drive setup by feeding it console input and pressing OK in its print dialogs from a
 * Windows Forms timer, and check that the tray form hides rather than closes. Several tests
 * replace the console input or the current test.txt, so those two are shared state for these
 * tests.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using print_listener;
using print_listener.part_print_config;
using print_listener.part_webserver_print;
using Xunit;

namespace tests
{
    public class StartTests
    {
        /// <summary>
        /// Blocks on Result, so a refused connection comes back as an AggregateException, which the
        /// start-up loop catches.
        /// </summary>
        static String post(HttpClient client, String url, String body)
        {
            return client.PostAsync(url, new StringContent(body, Encoding.UTF8)).Result.Content.ReadAsStringAsync().Result;
        }

        [Fact]
        public void startedProgramAnswersAndPrintsABill()
        {
            String request = Machine.request("tax-bill.json");
            String departments = Machine.request("department.json");
            // Removing test.txt means the printer name in the request is used as it stands, with
            // no alias.
            File.Delete("test.txt");
            String[] printed = Machine.queue("PDFLite");
            ProcessStartInfo start = new ProcessStartInfo("mono", "print_listener.exe")
            {
                WorkingDirectory = Machine.ExeFolder, UseShellExecute = false,
                RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using (Process program = Process.Start(start))
            using (HttpClient client = new HttpClient())
            {
                try
                {
                    // Both output streams are read asynchronously so the child process is never
                    // blocked on a full pipe.
                    program.BeginOutputReadLine();
                    program.BeginErrorReadLine();
                    // The answer a opens no dialog and closes the name list in setup, as the setup
                    // test below shows, so start-up continues.
                    program.StandardInput.WriteLine("a");
                    String answer = null;
                    // Up to 60 attempts 500 ms apart give the listener about 30 seconds to start
                    // accepting requests.
                    for (int i = 0; i < 60 && answer == null; i++)
                    {
                        try
                        {
                            answer = post(client, "http://localhost:8080/test/", request);
                        }
                        catch (AggregateException)
                        {
                            Thread.Sleep(500);
                        }
                    }
                    Assert.StartsWith("<HTML><BODY>My web page.", answer);
                    // An empty bill body and an empty department request must print nothing: the
                    // count stays at the tax bill's two copies, and the process must keep running.
                    post(client, "http://localhost:8080/test/", "");
                    post(client, "http://localhost:8080/departmentPrint/", "{}");
                    Assert.Equal(2, Machine.printed("PDFLite", printed, 2).Length);
                    Assert.StartsWith("<HTML><BODY>My web page.", post(client, "http://localhost:8080/departmentPrint/", departments));
                    // The department fixture adds only one print to PDFLite, because its Bar slip
                    // goes to another queue.
                    Assert.Equal(3, Machine.printed("PDFLite", printed, 3).Length);
                    Assert.False(program.HasExited);
                }
                finally
                {
                    // The started process is killed even when an assertion fails, so it does not
                    // keep holding port 8080.
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                }
            }
        }

        [Fact]
        public void aliasFromTestTxtPrintsOnTheMappedPrinter()
        {
            // Counter is not a real printer; it only resolves through the alias written to
            // test.txt on the next line.
            String request = Machine.request("abb-bill.json").Replace("\"printerName\": \"PDFLite\"", "\"printerName\": \"Counter\"");
            File.WriteAllText("test.txt", "Counter\nPDFLite\n");
            // The two-line file, name then printer, is reported as one line.
            Assert.Contains("There were 1 lines.", Machine.console(HelperPrintConfig.load));

            PrintJobTests.printBill(request, 1);
        }

        /// <summary>
        /// Answers the print dialog that setup opens for each name with OK, the second time on
        /// PDFLite.
        /// </summary>
        [Fact]
        public void setupTakesTheLastPrinterChosenForARepeatedName()
        {
            // Counts the dialogs answered. The second one is steered to PDFLite.
            int dialogs = 0;
            TextReader input = Console.In;
            // Kitchen is entered twice, so setup opens a dialog for each entry, and the trailing a
            // ends the list.
            Console.SetIn(new StringReader("Kitchen\nKitchen\na\n"));
            // A Windows Forms timer only ticks while a message loop runs, which includes the modal
            // loop of the open print dialog.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 300 })
            {
                answer.Tick += (sender, e) =>
                {
                    // The matching forms are copied with ToArray before any OK is pressed, because
                    // closing a dialog changes Application.OpenForms.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.Text == "Print").ToArray())
                    {
                        if (++dialogs == 2)
                        {
                            dialog.Controls[0].Controls.OfType<ComboBox>().Single().Text = "PDFLite";
                        }
                        dialog.AcceptButton.PerformClick();
                    }
                };
                answer.Start();
                try
                {
                    // Two entries of the same name count as one printer.
                    Assert.Equal(1, new HelperPrintConfig().setup());
                }
                finally
                {
                    Console.SetIn(input);
                }
            }
            Assert.Equal(2, dialogs);
            // The later choice for a repeated name replaces the earlier one.
            Assert.Equal("PDFLite", HelperPrintConfig.getRealPrinterName("Kitchen"));
        }

        /// <summary>
        /// Lets the window manager and the form handle what the test did, for a second.
        /// </summary>
        static void settle()
        {
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void windowHidesOnCloseAndMinimiseAndTogglesTheConsole()
        {
            int toggled = 0;
            using (Form1 form = new Form1())
            {
                form.toggleConsoleCallback = () => toggled++;
                // A new form starts hidden, as it would in the tray.
                Assert.False(form.Visible);

                form.toggleVisibleAndTaskbar();
                settle();
                Assert.True(form.Visible && form.ShowInTaskbar, "shown");
                ((Button)form.Controls["buttonToggleConsole"]).PerformClick();
                Assert.Equal(1, toggled);

                form.Close();
                // Closing hides the form and removes it from the taskbar, but leaves it
                // undisposed, so it can be shown again.
                Assert.False(form.Visible || form.ShowInTaskbar || form.IsDisposed, "closed");

                // A double-click on the tray icon raises Click at its first release, then MouseDoubleClick.
                NotifyIcon icon = (NotifyIcon)typeof(Form1).GetField("notifyIconMainForm", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // NotifyIcon has no public way to raise these events, so its protected raisers are
                // invoked through reflection. Both are raised in this order, and the pair must end
                // with the hidden form shown.
                foreach (String raise in new[] { "OnClick", "OnMouseDoubleClick" })
                {
                    typeof(NotifyIcon).GetMethod(raise, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(icon, new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
                }
                settle();
                Assert.True(form.Visible, "double-clicked");
                form.WindowState = FormWindowState.Minimized;
                // Hiding after minimising can take more than one settle, so the test waits up to
                // five seconds.
                for (int i = 0; i < 5 && form.Visible; i++)
                {
                    settle();
                }
                Assert.False(form.Visible || form.ShowInTaskbar, "minimised");
                // Once hidden, the form reports Normal again instead of Minimized.
                Assert.Equal(FormWindowState.Normal, form.WindowState);
            }
        }
    }
}
