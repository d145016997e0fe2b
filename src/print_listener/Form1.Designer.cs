namespace print_listener
{
    partial class Form1
    {
        
        private System.ComponentModel.IContainer components = null;

        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.notifyIconMainForm = new System.Windows.Forms.NotifyIcon(this.components);
            this.buttonToggleConsole = new System.Windows.Forms.Button();
            this.buttonExitPrinting = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // notifyIconMainForm
            // 
            this.notifyIconMainForm.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconMainForm.Icon")));
            this.notifyIconMainForm.Text = "Vendrix Print listener";
            this.notifyIconMainForm.Visible = true;
            this.notifyIconMainForm.Click += new System.EventHandler(this.notifyIconMainForm_Click);
            this.notifyIconMainForm.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconMainForm_MouseDoubleClick);
            // 
            // buttonToggleConsole
            // 
            this.buttonToggleConsole.Location = new System.Drawing.Point(170, 198);
            this.buttonToggleConsole.Name = "buttonToggleConsole";
            this.buttonToggleConsole.Size = new System.Drawing.Size(102, 23);
            this.buttonToggleConsole.TabIndex = 0;
            this.buttonToggleConsole.Text = "ToggleConsole";
            this.buttonToggleConsole.UseVisualStyleBackColor = true;
            this.buttonToggleConsole.Click += new System.EventHandler(this.buttonToggleConsole_Click);
            // 
            // buttonExitPrinting
            // 
            this.buttonExitPrinting.Location = new System.Drawing.Point(170, 227);
            this.buttonExitPrinting.Name = "buttonExitPrinting";
            this.buttonExitPrinting.Size = new System.Drawing.Size(102, 23);
            this.buttonExitPrinting.TabIndex = 1;
            this.buttonExitPrinting.Text = "Exit Printing";
            this.buttonExitPrinting.UseVisualStyleBackColor = true;
            this.buttonExitPrinting.Click += new System.EventHandler(this.buttonExitPrinting_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.buttonExitPrinting);
            this.Controls.Add(this.buttonToggleConsole);
            this.Name = "Form1";
            this.Text = "Vendrix Print Listener";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIconMainForm;
        private System.Windows.Forms.Button buttonToggleConsole;
        private System.Windows.Forms.Button buttonExitPrinting;
    }
}
