using System.ComponentModel;
using System.Windows.Forms;

namespace Sage.Install.Sparrow.Libraries
{
    /// <summary>
    /// Form showing the patch's message, its current stage and action, and a bar of its steps.
    /// </summary>
    public class ProgressForm : Form
    {
        private IContainer components;
        private Label txtMainMessage;
        private Label txtStage;
        private Label txtAction;
        private ProgressBar pbProgress;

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
            this.txtMainMessage = new System.Windows.Forms.Label();
            this.txtStage = new System.Windows.Forms.Label();
            this.txtAction = new System.Windows.Forms.Label();
            this.pbProgress = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // txtMainMessage
            // 
            this.txtMainMessage.Location = new System.Drawing.Point(12, 9);
            this.txtMainMessage.Name = "txtMainMessage";
            this.txtMainMessage.Size = new System.Drawing.Size(376, 32);
            this.txtMainMessage.TabIndex = 0;
            this.txtMainMessage.Text = "txtMainMessage";
            // 
            // txtStage
            // 
            this.txtStage.AutoEllipsis = true;
            this.txtStage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtStage.Location = new System.Drawing.Point(12, 49);
            this.txtStage.Name = "txtStage";
            this.txtStage.Size = new System.Drawing.Size(376, 15);
            this.txtStage.TabIndex = 1;
            this.txtStage.Text = "";
            // 
            // txtAction
            // 
            this.txtAction.AutoEllipsis = true;
            this.txtAction.Location = new System.Drawing.Point(12, 69);
            this.txtAction.Name = "txtAction";
            this.txtAction.Size = new System.Drawing.Size(376, 15);
            this.txtAction.TabIndex = 2;
            this.txtAction.Text = "";
            // 
            // pbProgress
            // 
            this.pbProgress.Location = new System.Drawing.Point(12, 92);
            this.pbProgress.Maximum = 0;
            this.pbProgress.Name = "pbProgress";
            this.pbProgress.Size = new System.Drawing.Size(376, 23);
            this.pbProgress.Step = 1;
            this.pbProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.pbProgress.TabIndex = 3;
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 127);
            this.ControlBox = false;
            this.Controls.Add(this.pbProgress);
            this.Controls.Add(this.txtAction);
            this.Controls.Add(this.txtStage);
            this.Controls.Add(this.txtMainMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ProgressForm";
            this.ResumeLayout(false);
        }

        #endregion

        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the title, the main message and the number of steps, and starts the bar at zero.
        /// </summary>
        public void Initialize(string caption, string mainMessage, int steps)
        {
            Text = caption;
            txtMainMessage.Text = mainMessage;
            pbProgress.Value = 0;
            pbProgress.Maximum = steps;
            Repaint();
        }

        /// <summary>
        /// Shows the stage and action and moves one step on, never past the maximum.
        /// </summary>
        public void IncrementProgress(string stage, string action)
        {
            txtStage.Text = stage;
            txtAction.Text = action;
            if (pbProgress.Value < pbProgress.Maximum)
            {
                pbProgress.Value++;
            }
            Repaint();
        }

        /// <summary>
        /// Shows the stage and action without moving the bar.
        /// </summary>
        public void SetMessage(string stage, string action)
        {
            txtStage.Text = stage;
            txtAction.Text = action;
            Repaint();
        }

        /// <summary>
        /// Shows the stage and action and moves one step back, never below zero.
        /// </summary>
        public void DecrementProgress(string stage, string action)
        {
            txtStage.Text = stage;
            txtAction.Text = action;
            DecrementProgress();
        }

        /// <summary>
        /// Moves one step back, never below zero.
        /// </summary>
        public void DecrementProgress()
        {
            if (pbProgress.Value > pbProgress.Minimum)
            {
                pbProgress.Value--;
            }
            Repaint();
        }

        /// <summary>
        /// Paints the change at once: PatchEngine runs no message loop while it works.
        /// </summary>
        private void Repaint()
        {
            Refresh();
            Application.DoEvents();
        }
    }
}
