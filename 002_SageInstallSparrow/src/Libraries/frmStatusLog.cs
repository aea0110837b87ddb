using System;


namespace Sage.Install.Sparrow.Libraries
{
	/// <summary>
	/// Summary description for frmStatusLog.
	/// </summary>
	public class frmStatusLog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtLog;
		private System.ComponentModel.Container components = null;


		public String LogText
		{
			get {return txtLog.Text;} 
			set {txtLog.Text = value;}
		}
		

		/// <summary>
		/// Rebuilds the whole Text on each call, so the cost grows with the log length.
		/// </summary>
		public void AppendLine(String inTxt)
		{
			// An empty log takes the text as is, so the box never starts with a blank line; every
			// later entry is preceded by CRLF.
			txtLog.Text += txtLog.Text.Equals("") ? inTxt : "\r\n" + inTxt;
            // Automatically scroll to the last lines when new lines are added to the Line Box
            //Note that this is not the same as the click event of the button "Go to end"
            txtLog.SelectionStart = txtLog.Text.Length;
		}


		/// <summary>
		/// The initial text replaces whatever the designer set, so callers can reopen a log with
		/// earlier content.
		/// </summary>
		public frmStatusLog(String inLogText)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			txtLog.Text = inLogText;
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtLog = new System.Windows.Forms.TextBox();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnGoToEnd = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// txtLog
			// 
			this.txtLog.AcceptsReturn = true;
			this.txtLog.AcceptsTab = true;
			this.txtLog.AutoSize = false;
			this.txtLog.Location = new System.Drawing.Point(0, 0);
			this.txtLog.Multiline = true;
			this.txtLog.Name = "txtLog";
			this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtLog.Size = new System.Drawing.Size(472, 280);
			this.txtLog.WordWrap = false;
			// 
			// btnOk
			// 
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOk.Location = new System.Drawing.Point(216, 288);
			this.btnOk.Name = "btnOk";
			this.btnOk.TabIndex = 2;
			this.btnOk.Text = "&Update";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(304, 288);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Exit";
			// 
			// btnGoToEnd
			// 
			this.btnGoToEnd.Location = new System.Drawing.Point(128, 288);
			this.btnGoToEnd.Name = "btnGoToEnd";
			this.btnGoToEnd.Size = new System.Drawing.Size(75, 23);
			this.btnGoToEnd.TabIndex = 4;
			this.btnGoToEnd.Text = "Go to end";
			this.btnGoToEnd.Click += new System.EventHandler(this.btnGoToEnd_Click);
			// 
			// frmStatusLog
			// 
			this.AcceptButton = this.btnOk;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ControlBox = false;
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.txtLog);
			this.Controls.Add(this.btnGoToEnd);
			this.Name = "frmStatusLog";
			this.Size = new System.Drawing.Size(475, 312);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Update Log";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Log_Closing);
			this.ResumeLayout(false);

		}
		#endregion

		private System.Windows.Forms.Button btnOk;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnGoToEnd;

		/// <summary>
		/// Closing is cancelled and the form only hidden, so the same instance and its accumulated
		/// text stay usable for later updates.
		/// </summary>
		private void Log_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Hide the log form when closing. Otherwise, this instance disappears and 
            // further updatePackages fail when using the CurrentLogFile form
			Hide();
			e.Cancel = true;
		}

        private void btnGoToEnd_Click(object sender, EventArgs e)
        {
            // Scroll to the last lines of the log
            txtLog.SelectionStart = txtLog.Text.Length;
            txtLog.ScrollToCaret();
            // The one millisecond sleep only yields the thread.
            System.Threading.Thread.Sleep(1);
        }
	}
}
