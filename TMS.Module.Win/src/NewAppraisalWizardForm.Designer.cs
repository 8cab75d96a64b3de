namespace TMS.Module.Win
{
    partial class NewAppraisalWizardForm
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
            this.titleLabel = new System.Windows.Forms.Label();
            this.peoplePage = new System.Windows.Forms.Panel();
            this.appraiseeLabel = new System.Windows.Forms.Label();
            this.appraiseeComboBox = new System.Windows.Forms.ComboBox();
            this.appraiserLabel = new System.Windows.Forms.Label();
            this.appraiserComboBox = new System.Windows.Forms.ComboBox();
            this.datesPage = new System.Windows.Forms.Panel();
            this.appraisalDateLabel = new System.Windows.Forms.Label();
            this.appraisalDatePicker = new System.Windows.Forms.DateTimePicker();
            this.startDateLabel = new System.Windows.Forms.Label();
            this.startDatePicker = new System.Windows.Forms.DateTimePicker();
            this.endDateLabel = new System.Windows.Forms.Label();
            this.endDatePicker = new System.Windows.Forms.DateTimePicker();
            this.dueDateLabel = new System.Windows.Forms.Label();
            this.dueDatePicker = new System.Windows.Forms.DateTimePicker();
            this.statusPage = new System.Windows.Forms.Panel();
            this.scheduleTypeLabel = new System.Windows.Forms.Label();
            this.scheduleTypeComboBox = new System.Windows.Forms.ComboBox();
            this.reviewStatusLabel = new System.Windows.Forms.Label();
            this.reviewStatusComboBox = new System.Windows.Forms.ComboBox();
            this.errorLabel = new System.Windows.Forms.Label();
            this.backButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.finishButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.titleLabel.Font = new System.Drawing.Font(System.Drawing.SystemFonts.DefaultFont, System.Drawing.FontStyle.Bold);
            this.titleLabel.Location = new System.Drawing.Point(12, 9);
            this.titleLabel.Size = new System.Drawing.Size(396, 20);
            // 
            // peoplePage
            // 
            this.peoplePage.Name = "peoplePage";
            this.peoplePage.Location = new System.Drawing.Point(12, 35);
            this.peoplePage.Size = new System.Drawing.Size(396, 130);
            this.peoplePage.Controls.Add(this.appraiseeLabel);
            this.peoplePage.Controls.Add(this.appraiseeComboBox);
            this.peoplePage.Controls.Add(this.appraiserLabel);
            this.peoplePage.Controls.Add(this.appraiserComboBox);
            this.appraiseeLabel.Location = new System.Drawing.Point(0, 11);
            this.appraiseeLabel.Size = new System.Drawing.Size(100, 20);
            this.appraiseeLabel.Text = "Appraisee:";
            // 
            // appraiseeComboBox
            // 
            this.appraiseeComboBox.Name = "appraiseeComboBox";
            this.appraiseeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.appraiseeComboBox.Location = new System.Drawing.Point(106, 8);
            this.appraiseeComboBox.Size = new System.Drawing.Size(290, 21);
            this.appraiseeComboBox.TabIndex = 0;
            this.appraiserLabel.Location = new System.Drawing.Point(0, 41);
            this.appraiserLabel.Size = new System.Drawing.Size(100, 20);
            this.appraiserLabel.Text = "Appraiser:";
            // 
            // appraiserComboBox
            // 
            this.appraiserComboBox.Name = "appraiserComboBox";
            this.appraiserComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.appraiserComboBox.Location = new System.Drawing.Point(106, 38);
            this.appraiserComboBox.Size = new System.Drawing.Size(290, 21);
            this.appraiserComboBox.TabIndex = 1;
            // 
            // datesPage
            // 
            this.datesPage.Name = "datesPage";
            this.datesPage.Location = new System.Drawing.Point(12, 35);
            this.datesPage.Size = new System.Drawing.Size(396, 130);
            this.datesPage.Controls.Add(this.appraisalDateLabel);
            this.datesPage.Controls.Add(this.appraisalDatePicker);
            this.datesPage.Controls.Add(this.startDateLabel);
            this.datesPage.Controls.Add(this.startDatePicker);
            this.datesPage.Controls.Add(this.endDateLabel);
            this.datesPage.Controls.Add(this.endDatePicker);
            this.datesPage.Controls.Add(this.dueDateLabel);
            this.datesPage.Controls.Add(this.dueDatePicker);
            this.appraisalDateLabel.Location = new System.Drawing.Point(0, 11);
            this.appraisalDateLabel.Size = new System.Drawing.Size(100, 20);
            this.appraisalDateLabel.Text = "Appraisal date:";
            // 
            // appraisalDatePicker
            // 
            this.appraisalDatePicker.Name = "appraisalDatePicker";
            this.appraisalDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.appraisalDatePicker.Location = new System.Drawing.Point(106, 8);
            this.appraisalDatePicker.Size = new System.Drawing.Size(290, 21);
            this.appraisalDatePicker.TabIndex = 2;
            this.startDateLabel.Location = new System.Drawing.Point(0, 41);
            this.startDateLabel.Size = new System.Drawing.Size(100, 20);
            this.startDateLabel.Text = "Start date:";
            // 
            // startDatePicker
            // 
            this.startDatePicker.Name = "startDatePicker";
            this.startDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.startDatePicker.Location = new System.Drawing.Point(106, 38);
            this.startDatePicker.Size = new System.Drawing.Size(290, 21);
            this.startDatePicker.TabIndex = 3;
            this.endDateLabel.Location = new System.Drawing.Point(0, 71);
            this.endDateLabel.Size = new System.Drawing.Size(100, 20);
            this.endDateLabel.Text = "End date:";
            // 
            // endDatePicker
            // 
            this.endDatePicker.Name = "endDatePicker";
            this.endDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.endDatePicker.Location = new System.Drawing.Point(106, 68);
            this.endDatePicker.Size = new System.Drawing.Size(290, 21);
            this.endDatePicker.TabIndex = 4;
            this.dueDateLabel.Location = new System.Drawing.Point(0, 101);
            this.dueDateLabel.Size = new System.Drawing.Size(100, 20);
            this.dueDateLabel.Text = "Due date:";
            // 
            // dueDatePicker
            // 
            this.dueDatePicker.Name = "dueDatePicker";
            this.dueDatePicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dueDatePicker.Location = new System.Drawing.Point(106, 98);
            this.dueDatePicker.Size = new System.Drawing.Size(290, 21);
            this.dueDatePicker.TabIndex = 5;
            // 
            // statusPage
            // 
            this.statusPage.Name = "statusPage";
            this.statusPage.Location = new System.Drawing.Point(12, 35);
            this.statusPage.Size = new System.Drawing.Size(396, 130);
            this.statusPage.Controls.Add(this.scheduleTypeLabel);
            this.statusPage.Controls.Add(this.scheduleTypeComboBox);
            this.statusPage.Controls.Add(this.reviewStatusLabel);
            this.statusPage.Controls.Add(this.reviewStatusComboBox);
            this.scheduleTypeLabel.Location = new System.Drawing.Point(0, 11);
            this.scheduleTypeLabel.Size = new System.Drawing.Size(100, 20);
            this.scheduleTypeLabel.Text = "Schedule type:";
            // 
            // scheduleTypeComboBox
            // 
            this.scheduleTypeComboBox.Name = "scheduleTypeComboBox";
            this.scheduleTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.scheduleTypeComboBox.Location = new System.Drawing.Point(106, 8);
            this.scheduleTypeComboBox.Size = new System.Drawing.Size(290, 21);
            this.scheduleTypeComboBox.TabIndex = 6;
            this.reviewStatusLabel.Location = new System.Drawing.Point(0, 41);
            this.reviewStatusLabel.Size = new System.Drawing.Size(100, 20);
            this.reviewStatusLabel.Text = "Review status:";
            // 
            // reviewStatusComboBox
            // 
            this.reviewStatusComboBox.Name = "reviewStatusComboBox";
            this.reviewStatusComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.reviewStatusComboBox.Location = new System.Drawing.Point(106, 38);
            this.reviewStatusComboBox.Size = new System.Drawing.Size(290, 21);
            this.reviewStatusComboBox.TabIndex = 7;
            this.errorLabel.ForeColor = System.Drawing.Color.Firebrick;
            this.errorLabel.Location = new System.Drawing.Point(12, 168);
            this.errorLabel.Size = new System.Drawing.Size(396, 20);
            // 
            // backButton
            // 
            this.backButton.Name = "backButton";
            this.backButton.Location = new System.Drawing.Point(90, 195);
            this.backButton.Size = new System.Drawing.Size(75, 23);
            this.backButton.TabIndex = 8;
            this.backButton.Text = "< Back";
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Name = "nextButton";
            this.nextButton.Location = new System.Drawing.Point(170, 195);
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 9;
            this.nextButton.Text = "Next >";
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // finishButton
            // 
            this.finishButton.Name = "finishButton";
            this.finishButton.Location = new System.Drawing.Point(250, 195);
            this.finishButton.Size = new System.Drawing.Size(75, 23);
            this.finishButton.TabIndex = 10;
            this.finishButton.Text = "Finish";
            this.finishButton.Click += new System.EventHandler(this.finishButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(330, 195);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            // 
            // NewAppraisalWizardForm
            // 
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(420, 230);
            this.Controls.Add(this.titleLabel);
            this.Controls.Add(this.peoplePage);
            this.Controls.Add(this.datesPage);
            this.Controls.Add(this.statusPage);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.backButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.finishButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Performance Review Wizard";
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label titleLabel;
        private System.Windows.Forms.Panel peoplePage;
        private System.Windows.Forms.Label appraiseeLabel;
        private System.Windows.Forms.ComboBox appraiseeComboBox;
        private System.Windows.Forms.Label appraiserLabel;
        private System.Windows.Forms.ComboBox appraiserComboBox;
        private System.Windows.Forms.Panel datesPage;
        private System.Windows.Forms.Label appraisalDateLabel;
        private System.Windows.Forms.DateTimePicker appraisalDatePicker;
        private System.Windows.Forms.Label startDateLabel;
        private System.Windows.Forms.DateTimePicker startDatePicker;
        private System.Windows.Forms.Label endDateLabel;
        private System.Windows.Forms.DateTimePicker endDatePicker;
        private System.Windows.Forms.Label dueDateLabel;
        private System.Windows.Forms.DateTimePicker dueDatePicker;
        private System.Windows.Forms.Panel statusPage;
        private System.Windows.Forms.Label scheduleTypeLabel;
        private System.Windows.Forms.ComboBox scheduleTypeComboBox;
        private System.Windows.Forms.Label reviewStatusLabel;
        private System.Windows.Forms.ComboBox reviewStatusComboBox;
        private System.Windows.Forms.Label errorLabel;
        private System.Windows.Forms.Button backButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button finishButton;
        private System.Windows.Forms.Button cancelButton;
    }
}
