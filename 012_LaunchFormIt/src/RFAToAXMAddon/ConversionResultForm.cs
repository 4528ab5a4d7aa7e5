/*
 * Reports the outcome of a conversion in a fixed dialog. On success the details button is hidden
 * and success text is shown. On failure the failure text is shown, and the details button opens
 * the stored log path with its associated program and then closes the form.
 */
using System;
using System.Windows.Forms;

namespace RFAToAXMAddon
{
    public class ConversionResultForm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label messageLabel;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button detailButton;

        string logPath = string.Empty;

        public ConversionResultForm(string logPath, bool success)
        {
            InitializeComponent();

            if (success)
            {
                this.detailButton.Hide();
                this.Text = Properties.StringResources.ExportSettingsSuccessTitle;
                this.messageLabel.Text = Properties.StringResources.ExportSettingsSuccessText;
            }
            else
            {
                this.Text = Properties.StringResources.ExportSettingsFailureTitle;
                this.messageLabel.Text = Properties.StringResources.ExportSettingsFailureText;
            }

            // The path is stored in both cases but is only used by the details button, which is
            // visible only after a failure.
            this.logPath = logPath;
        }

        private void detailButton_Click(object sender, EventArgs e)
        {
            // Process.Start with a file path opens it in the program the shell associates with
            // that file type.
            System.Diagnostics.Process.Start(this.logPath);
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The OK button has DialogResult.OK, so clicking it closes the form when it is shown with
        /// ShowDialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.detailButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.messageLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.messageLabel.Location = new System.Drawing.Point(12, 20);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new System.Drawing.Size(379, 116);
            this.messageLabel.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(316, 139);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "&OK";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // detailButton
            // 
            this.detailButton.Location = new System.Drawing.Point(235, 139);
            this.detailButton.Name = "detailButton";
            this.detailButton.Size = new System.Drawing.Size(75, 23);
            this.detailButton.TabIndex = 2;
            this.detailButton.Text = "&More details";
            this.detailButton.UseVisualStyleBackColor = true;
            this.detailButton.Click += new System.EventHandler(this.detailButton_Click);
            // 
            // ConversionResultForm
            // 
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(403, 174);
            this.Controls.Add(this.detailButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.messageLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ConversionResultForm";
            this.ResumeLayout(false);
        }
    }
}
