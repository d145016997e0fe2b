using System;
using System.Windows.Forms;

namespace print_listener
{
    public partial class Form1 : Form
    {
        public Action toggleConsoleCallback;
        
        /// <summary>
        /// Visible is cleared on both sides of InitializeComponent and the form is hidden, so the
        /// program starts with only the tray icon showing.
        /// </summary>
        public Form1()
        {
            
            this.Visible = false;
            InitializeComponent();
            this.Visible = false;
            
            this.Hide();

            
        }

        /// <summary>
        /// toggleConsoleCallback must be assigned before this button is clicked, or the call
        /// throws.
        /// </summary>
        private void buttonToggleConsole_Click(object sender, EventArgs e)
        {
            toggleConsoleCallback();
        }
        /// <summary>
        /// ShowInTaskbar follows visibility, so a hidden form leaves no taskbar button. It changes
        /// before Visible does, as changing it recreates the window, and the waiting messages are
        /// handled in between so that the recreated window has settled before it is shown or hidden.
        /// </summary>
        public void toggleVisibleAndTaskbar()
        {
            if (!this.Visible)
            {
                ShowInTaskbar = true;
            }
            else
            {
                ShowInTaskbar = false;
            }
            Application.DoEvents();
            this.Visible = !this.Visible;
        }

        /// <summary>
        /// The tray icon is taken out of the tray first. Environment.Exit ends the process with
        /// code 1 right away, without waiting for queued requests.
        /// </summary>
        public void exitProgram()
        {
            notifyIconMainForm.Dispose();
            Application.Exit();
            Environment.Exit(1);
        }

        #region NotifyIcon Things

        /// <summary>
        /// The first click of a double-click has toggled the window through Click already, so the
        /// double-click only shows a hidden window.
        /// </summary>
        private void notifyIconMainForm_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!this.Visible)
            {
                toggleVisibleAndTaskbar();
            }
        }

        private void notifyIconMainForm_Click(object sender, EventArgs e)
        {
            toggleVisibleAndTaskbar();

        }

        #endregion

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {
            toggleVisibleAndTaskbar();
        }

        /// <summary>
        /// Closing is cancelled and the window only hides, so the program ends only through
        /// exitProgram, or when Windows logs off or shuts down.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.WindowsShutDown)
            {
                return;
            }
            e.Cancel = true;
            toggleVisibleAndTaskbar();
        }

        /// <summary>
        /// Minimizing becomes hiding. The state is reset to Normal so the next show brings back a
        /// normal window.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {

                this.WindowState = FormWindowState.Normal;
                toggleVisibleAndTaskbar();
            }
        }

        private void buttonExitPrinting_Click(object sender, EventArgs e)
        {
            DialogResult answer = MessageBox.Show(this, "Do you really want to quit?", "Exit Print Listener",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            if (answer == DialogResult.Yes) {

                exitProgram();
            }
           


        }
    }
}
