using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using print_listener.part_print_config;
using print_listener.part_webserver_print;

namespace print_listener
{
    static class Program
    {
        [DllImport("kernel32.dll")]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        static bool consoleVisible = true;

        /// <summary>
        /// Printer aliases from the console (or test.txt when none are entered), then both web
        /// servers, then the message loop with only the tray icon showing.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (new HelperPrintConfig().setup() == 1)
            {
                HelperPrintConfig.save();
            }
            else if (File.Exists("test.txt"))
            {
                HelperPrintConfig.load();
            }

            WebServerBillPrint.startWebServer();
            WebServerDepartmentPrint.startWebServer();

            Form1 form = new Form1();
            form.toggleConsoleCallback = () =>
            {
                consoleVisible = !consoleVisible;
                ShowWindow(GetConsoleWindow(), consoleVisible ? 5 : 0);
            };
            Application.Run();
        }
    }
}
