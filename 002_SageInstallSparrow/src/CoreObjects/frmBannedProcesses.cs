/*
 * Dialog listing which of a patch's banned processes are running, offering Retry or Exit. The
 * Patch constructor takes the handling type from the first banned process alone and sets button
 * texts, enabled state and the handling label from it. Selecting a list entry shows that process's
 * failure and advice messages, then Refresh restacks the two auto-sizing group boxes and resizes
 * the form to fit them. The button handlers set DialogResult (Retry, Ignore or Abort) and hide the
 * form, which ends a modal ShowDialog.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Sage.Install.Sparrow.CoreObjects
{
    /// <summary>
    /// Form used to display banned processes information.
    /// </summary>
    public class frmBannedProcesses : Form
    {
        private int _nDefaultWidth = 281;
        private IContainer components;
        private Process oProcessController;
        private Label txtMainMessage;
        private Button btnOk;
        private Label txtHandling;
        private GroupBox gbRequiredAction;
        private Label txtAdviceMessage;
        private GroupBox gbDescription;
        private Label txtFailureMessage;
        private Button btnCancel;
        private ListBox lbRunningProcesses;
        /// <summary>
        /// Set only by the Patch constructor; the parameterless constructor leaves it null.
        /// </summary>
        private readonly ArrayList _ptrBannedProcesses;
        /// <summary>
        /// Handling of the first banned process; btnOk_Click maps it to the dialog result.
        /// </summary>
        private BANNED_PROC_HANDLING _eHandling;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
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
            this.oProcessController = new System.Diagnostics.Process();
            this.txtMainMessage = new System.Windows.Forms.Label();
            this.gbDescription = new System.Windows.Forms.GroupBox();
            this.txtFailureMessage = new System.Windows.Forms.Label();
            this.gbRequiredAction = new System.Windows.Forms.GroupBox();
            this.txtAdviceMessage = new System.Windows.Forms.Label();
            this.txtHandling = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lbRunningProcesses = new System.Windows.Forms.ListBox();
            this.gbDescription.SuspendLayout();
            this.gbRequiredAction.SuspendLayout();
            this.SuspendLayout();
            // 
            // oProcessController
            // 
            this.oProcessController.StartInfo.Domain = "";
            this.oProcessController.StartInfo.LoadUserProfile = false;
            this.oProcessController.StartInfo.Password = null;
            this.oProcessController.StartInfo.StandardErrorEncoding = null;
            this.oProcessController.StartInfo.StandardOutputEncoding = null;
            this.oProcessController.StartInfo.UserName = "";
            this.oProcessController.SynchronizingObject = this;
            // 
            // txtMainMessage
            // 
            this.txtMainMessage.AutoSize = true;
            this.txtMainMessage.Location = new System.Drawing.Point(12, 9);
            this.txtMainMessage.Name = "txtMainMessage";
            this.txtMainMessage.Size = new System.Drawing.Size(180, 13);
            this.txtMainMessage.TabIndex = 3;
            this.txtMainMessage.Text = "The following processes are running:";
            // 
            // gbDescription
            // 
            this.gbDescription.AutoSize = true;
            this.gbDescription.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbDescription.Controls.Add(this.txtFailureMessage);
            this.gbDescription.Cursor = System.Windows.Forms.Cursors.Help;
            this.gbDescription.Location = new System.Drawing.Point(15, 164);
            this.gbDescription.MaximumSize = new System.Drawing.Size(242, 0);
            this.gbDescription.Name = "gbDescription";
            this.gbDescription.Size = new System.Drawing.Size(104, 45);
            this.gbDescription.TabIndex = 4;
            this.gbDescription.TabStop = false;
            this.gbDescription.Text = "Description:";
            // 
            // txtFailureMessage
            // 
            this.txtFailureMessage.AutoSize = true;
            this.txtFailureMessage.Location = new System.Drawing.Point(6, 16);
            this.txtFailureMessage.MaximumSize = new System.Drawing.Size(235, 0);
            this.txtFailureMessage.Name = "txtFailureMessage";
            this.txtFailureMessage.Size = new System.Drawing.Size(92, 13);
            this.txtFailureMessage.TabIndex = 2;
            this.txtFailureMessage.Text = "txtFailureMessage";
            // 
            // gbRequiredAction
            // 
            this.gbRequiredAction.AutoSize = true;
            this.gbRequiredAction.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.gbRequiredAction.Controls.Add(this.txtAdviceMessage);
            this.gbRequiredAction.Cursor = System.Windows.Forms.Cursors.Help;
            this.gbRequiredAction.Location = new System.Drawing.Point(15, 215);
            this.gbRequiredAction.MaximumSize = new System.Drawing.Size(242, 0);
            this.gbRequiredAction.Name = "gbRequiredAction";
            this.gbRequiredAction.Size = new System.Drawing.Size(106, 45);
            this.gbRequiredAction.TabIndex = 5;
            this.gbRequiredAction.TabStop = false;
            this.gbRequiredAction.Text = "Required Action:";
            // 
            // txtAdviceMessage
            // 
            this.txtAdviceMessage.AutoSize = true;
            this.txtAdviceMessage.Location = new System.Drawing.Point(6, 16);
            this.txtAdviceMessage.MaximumSize = new System.Drawing.Size(235, 0);
            this.txtAdviceMessage.Name = "txtAdviceMessage";
            this.txtAdviceMessage.Size = new System.Drawing.Size(94, 13);
            this.txtAdviceMessage.TabIndex = 3;
            this.txtAdviceMessage.Text = "txtAdviceMessage";
            // 
            // txtHandling
            // 
            this.txtHandling.AutoSize = true;
            this.txtHandling.Location = new System.Drawing.Point(12, 123);
            this.txtHandling.MaximumSize = new System.Drawing.Size(242, 45);
            this.txtHandling.Name = "txtHandling";
            this.txtHandling.Size = new System.Drawing.Size(60, 13);
            this.txtHandling.TabIndex = 6;
            this.txtHandling.Text = "txtHandling";
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(147, 270);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(46, 270);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lbRunningProcesses
            // 
            this.lbRunningProcesses.FormattingEnabled = true;
            this.lbRunningProcesses.Location = new System.Drawing.Point(15, 25);
            this.lbRunningProcesses.Name = "lbRunningProcesses";
            this.lbRunningProcesses.Size = new System.Drawing.Size(243, 95);
            this.lbRunningProcesses.TabIndex = 9;
            this.lbRunningProcesses.SelectedIndexChanged += new System.EventHandler(this.lbRunningProcesses_SelectedIndexChanged);
            // 
            // frmBannedProcesses
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(273, 310);
            this.ControlBox = false;
            this.Controls.Add(this.lbRunningProcesses);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtHandling);
            this.Controls.Add(this.gbRequiredAction);
            this.Controls.Add(this.gbDescription);
            this.Controls.Add(this.txtMainMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmBannedProcesses";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Currently Running Processes";
            this.TopMost = true;
            this.gbDescription.ResumeLayout(false);
            this.gbDescription.PerformLayout();
            this.gbRequiredAction.ResumeLayout(false);
            this.gbRequiredAction.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Builds the designer controls only; no process data is loaded.
        /// </summary>
        public frmBannedProcesses()
        {
            InitializeComponent();
        }

        public frmBannedProcesses(Patch inPatch)
            : this()
        {
            // Clears the designer placeholder texts so the labels stay empty until a process is
            // selected.
            txtHandling.Text = "";
            txtFailureMessage.Text = "";
            txtAdviceMessage.Text = "";

            try
            {
                _ptrBannedProcesses = inPatch.BannedProcesses;
                // Default used when the patch has no banned processes; the buttons then keep their
                // designer texts.
                _eHandling = BANNED_PROC_HANDLING.RETRY;

                if (0 < _ptrBannedProcesses.Count)
                {
                    BannedProcess bpFirstBannedProcess = (BannedProcess) _ptrBannedProcesses[0];
                    // One handling type governs the whole dialog, even if later processes carry
                    // different ones.
                    _eHandling = bpFirstBannedProcess.GetHandlingType();

                    // A handling value other than RETRY or ABORT leaves the buttons as the
                    // designer built them.
                    switch (_eHandling)
                    {
                            // Configure handling text and buttons
                        case BANNED_PROC_HANDLING.RETRY:
                            btnOk.Text = "Retry";
                            btnOk.Enabled = true;
                            btnCancel.Text = "Exit";
                            btnCancel.Enabled = true;
                            txtHandling.Text = Resources.Messages.BANNED_PROCS_HANDLING_TEXT_1;
                            break;

                        case BANNED_PROC_HANDLING.ABORT:
                            btnOk.Text = "Ok";
                            // Under ABORT the only usable button is Exit, so the dialog can only
                            // return Abort.
                            btnOk.Enabled = false;
                            btnCancel.Text = "Exit";
                            btnCancel.Enabled = true;
                            txtHandling.Text = Resources.Messages.BANNED_PROCS_HANDLING_TEXT_2;
                            break;
                    }

                    foreach (BannedProcess bp in _ptrBannedProcesses)
                    {
                        // Only processes reported as running are listed, by their Name.
                        if (bp.IsRunning())
                        {
                            lbRunningProcesses.Items.Add(bp.Name);
                        }
                    }

                    // Selecting entry 0 raises SelectedIndexChanged, which fills the description
                    // labels and calls Refresh. If none are running the list is empty, SetSelected
                    // throws, the empty catch swallows it and Width is never set.
                    lbRunningProcesses.SetSelected(0, true);

                    Width = _nDefaultWidth;
                }
            }
            catch (Exception)
            {
            }
        }

        public new DialogResult ShowDialog()
        {
            // Refresh runs only after the modal dialog has closed.
            DialogResult result = base.ShowDialog();
            Refresh();
            return result;
        }

        public new void Refresh()
        {
            try
            {
                // Stacks Required Action 5 pixels below Description: Description at Y 164 with
                // height 45 puts it at Y 214.
                gbRequiredAction.Location = new Point(15, gbDescription.Location.Y + gbDescription.Size.Height + 5);
                // Form height grows with both boxes: 242 + 45 + 45 = 332 with the designer sizes.
                Height = 242 + gbRequiredAction.Height + gbDescription.Height;
            }
            catch
            {
            }

            base.Refresh();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Only RETRY yields Retry; every other handling yields Ignore.
            switch (_eHandling)
            {
                case BANNED_PROC_HANDLING.RETRY:
                    DialogResult = DialogResult.Retry;
                    break;
                default:
                    DialogResult = DialogResult.Ignore;
                    break;
            }

            Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Exit returns Abort whatever the handling type.
            DialogResult = DialogResult.Abort;
            Hide();
        }

        private void lbRunningProcesses_SelectedIndexChanged(object sender, EventArgs e)
        {
            foreach (BannedProcess bp in _ptrBannedProcesses)
            {
                // Case-insensitive name match; the first matching process supplies the messages.
                if (bp.Name.ToLower() == lbRunningProcesses.SelectedItem.ToString().ToLower())
                {
                    txtFailureMessage.Text = bp.FailureMessage;
                    txtAdviceMessage.Text = bp.AdviceMessage;
                    break;
                }
            }

            // The labels auto-size to the new text and the boxes grow with them, so positions and
            // height must be recomputed.
            Refresh();
        }
    }
}
