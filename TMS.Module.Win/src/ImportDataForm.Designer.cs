namespace TMS.Module.Win
{
    partial class ImportDataForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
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
            this.classLabel = new System.Windows.Forms.Label();
            this.classComboBox = new System.Windows.Forms.ComboBox();
            this.fileLabel = new System.Windows.Forms.Label();
            this.fileTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.importButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.statusLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // classLabel
            // 
            this.classLabel.Name = "classLabel";
            this.classLabel.Location = new System.Drawing.Point(12, 15);
            this.classLabel.Size = new System.Drawing.Size(90, 20);
            this.classLabel.Text = "Business class:";
            // 
            // classComboBox
            // 
            this.classComboBox.Name = "classComboBox";
            this.classComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.classComboBox.Location = new System.Drawing.Point(108, 12);
            this.classComboBox.Size = new System.Drawing.Size(340, 21);
            this.classComboBox.TabIndex = 0;
            // 
            // fileLabel
            // 
            this.fileLabel.Name = "fileLabel";
            this.fileLabel.Location = new System.Drawing.Point(12, 45);
            this.fileLabel.Size = new System.Drawing.Size(90, 20);
            this.fileLabel.Text = "CSV file:";
            // 
            // fileTextBox
            // 
            this.fileTextBox.Name = "fileTextBox";
            this.fileTextBox.Location = new System.Drawing.Point(108, 42);
            this.fileTextBox.Size = new System.Drawing.Size(305, 20);
            this.fileTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Name = "browseButton";
            this.browseButton.Location = new System.Drawing.Point(418, 41);
            this.browseButton.Size = new System.Drawing.Size(30, 22);
            this.browseButton.TabIndex = 2;
            this.browseButton.Text = "...";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // importButton
            // 
            this.importButton.Name = "importButton";
            this.importButton.Location = new System.Drawing.Point(292, 110);
            this.importButton.Size = new System.Drawing.Size(75, 23);
            this.importButton.TabIndex = 3;
            this.importButton.Text = "Import";
            this.importButton.Click += new System.EventHandler(this.importButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Name = "closeButton";
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(373, 110);
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 4;
            this.closeButton.Text = "Close";
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "statusLabel";
            this.statusLabel.Location = new System.Drawing.Point(12, 74);
            this.statusLabel.Size = new System.Drawing.Size(436, 30);
            // 
            // ImportDataForm
            // 
            this.AcceptButton = this.importButton;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(460, 145);
            this.Controls.Add(this.classLabel);
            this.Controls.Add(this.classComboBox);
            this.Controls.Add(this.fileLabel);
            this.Controls.Add(this.fileTextBox);
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.statusLabel);
            this.Controls.Add(this.importButton);
            this.Controls.Add(this.closeButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Import Data";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        private System.Windows.Forms.Label classLabel;
        private System.Windows.Forms.ComboBox classComboBox;
        private System.Windows.Forms.Label fileLabel;
        private System.Windows.Forms.TextBox fileTextBox;
        private System.Windows.Forms.Button browseButton;
        private System.Windows.Forms.Button importButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Label statusLabel;
    }
}
