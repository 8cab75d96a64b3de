/*
 * Collects the fields of a new Appraisal across three panels shown one at a time, then creates and
 * commits it. The constructor loads employees, schedule types and review statuses from the object
 * space's session into the combo boxes, and defaults the dates: appraisal and start dates are
 * today, end and due dates are a year later. MoveNext checks only the current page with CheckPage
 * before advancing, and MoveBack never checks. Finish checks every page again in order. ShowPage
 * keeps page visibility, the title, the button states and errorLabel in step with pageIndex and
 * errorText.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance.Appraisals;

namespace TMS.Module.Win
{
    /// <summary>
    /// Walks through the fields of a new performance review page by page (people, dates, schedule
    /// and status). Finish creates the Appraisal in the given object space and commits it.
    /// </summary>
    public partial class NewAppraisalWizardForm : Form
    {
        /// <summary>
        /// Its session supplies the lookup lists and the new Appraisal, and Finish commits through
        /// it.
        /// </summary>
        private readonly ObjectSpace objectSpace;
        private readonly Panel[] pages;
        /// <summary>
        /// Parallel to pages, because ShowPage reads pageTitles[index]. A new panel needs a title
        /// at the same position.
        /// </summary>
        private readonly string[] pageTitles = { "Who is reviewed, and by whom", "Review dates", "Schedule and status" };
        private int pageIndex;
        /// <summary>
        /// Set by MoveNext, MoveBack and Finish before they call ShowPage, which copies it into
        /// errorLabel.
        /// </summary>
        private string errorText;

        public NewAppraisalWizardForm(ObjectSpace objectSpace)
        {
            this.objectSpace = objectSpace;
            InitializeComponent();
            // Must follow InitializeComponent, which creates the panels. The order sets the step
            // numbers, and CheckPage assumes index 0 is people and index 1 is dates.
            pages = new Panel[] { peoplePage, datesPage, statusPage };
            // One collection fills both employee boxes, so both lists hold the same Employee
            // objects.
            XPCollection<Employee> employees = new XPCollection<Employee>(objectSpace.Session);
            Fill(appraiseeComboBox, employees, "FullName");
            Fill(appraiserComboBox, employees, "FullName");
            Fill(scheduleTypeComboBox, new XPCollection<ScheduleType>(objectSpace.Session), "Name");
            Fill(reviewStatusComboBox, new XPCollection<ReviewStatus>(objectSpace.Session), "Name");
            DateTime today = DateTime.Today;
            AppraisalDate = today;
            StartDate = today;
            EndDate = today.AddYears(1);
            DueDate = today.AddYears(1);
            // errorText is still null here, so the error label starts empty.
            ShowPage(0);
        }

        /// <summary>
        /// DisplayMember is set before items are added, so each object is shown by that property.
        /// The objects themselves are added, so SelectedItem returns the Employee, ScheduleType or
        /// ReviewStatus directly.
        /// </summary>
        private static void Fill(ComboBox comboBox, IEnumerable objects, string displayMember)
        {
            comboBox.DisplayMember = displayMember;
            foreach (object obj in objects)
            {
                comboBox.Items.Add(obj);
            }
        }

        public int PageIndex
        {
            get { return pageIndex; }
        }

        /// <summary>
        /// Why the last Next or Finish was refused; null when it succeeded.
        /// </summary>
        public string ErrorText
        {
            get { return errorText; }
        }

        public Employee Appraisee
        {
            get { return appraiseeComboBox.SelectedItem as Employee; }
        }

        public Employee Appraiser
        {
            get { return appraiserComboBox.SelectedItem as Employee; }
        }

        public DateTime AppraisalDate
        {
            // Date drops any time of day the picker holds, so the EndDate and StartDate comparison
            // in CheckPage is by whole days.
            get { return appraisalDatePicker.Value.Date; }
            set { appraisalDatePicker.Value = value; }
        }

        public DateTime StartDate
        {
            get { return startDatePicker.Value.Date; }
            set { startDatePicker.Value = value; }
        }

        public DateTime EndDate
        {
            get { return endDatePicker.Value.Date; }
            set { endDatePicker.Value = value; }
        }

        public DateTime DueDate
        {
            get { return dueDatePicker.Value.Date; }
            set { dueDatePicker.Value = value; }
        }

        public ScheduleType ScheduleType
        {
            get { return scheduleTypeComboBox.SelectedItem as ScheduleType; }
        }

        public ReviewStatus ReviewStatus
        {
            get { return reviewStatusComboBox.SelectedItem as ReviewStatus; }
        }

        /// <summary>
        /// Returns what is wrong on the page, or null when it is complete.
        /// </summary>
        private string CheckPage(int index)
        {
            // The rules are tried in order and the first failure is returned. With both employee
            // boxes empty, the message asks for the employee to review. Page 2 has no rule, so
            // ScheduleType and ReviewStatus may still be null at Finish.
            if (index == 0 && Appraisee == null)
            {
                return "Choose the employee to review.";
            }
            if (index == 0 && Appraiser == null)
            {
                return "Choose the reviewer.";
            }
            // Both are non-null here. This catches the same employee being picked in both boxes.
            if (index == 0 && Appraisee == Appraiser)
            {
                return "The reviewer must be another employee.";
            }
            // Equal dates pass. DueDate is not checked against any other date.
            if (index == 1 && EndDate < StartDate)
            {
                return "The end date is before the start date.";
            }
            return null;
        }

        private void ShowPage(int index)
        {
            pageIndex = index;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].Visible = i == index;
            }
            // For example, index 1 gives "Step 2 of 3: Review dates".
            titleLabel.Text = string.Format("Step {0} of {1}: {2}", index + 1, pages.Length, pageTitles[index]);
            backButton.Enabled = index > 0;
            // Next is enabled on every page but the last, and Finish only on the last.
            nextButton.Enabled = index < pages.Length - 1;
            finishButton.Enabled = index == pages.Length - 1;
            errorLabel.Text = errorText;
        }

        public bool MoveNext()
        {
            // On the last page the move is refused with a message rather than indexing past pages.
            errorText = pageIndex < pages.Length - 1 ? CheckPage(pageIndex) : "This is the last page.";
            if (errorText == null)
            {
                ShowPage(pageIndex + 1);
                return true;
            }
            // ShowPage is not called on refusal, so the label is updated here.
            errorLabel.Text = errorText;
            return false;
        }

        public bool MoveBack()
        {
            // Going back is never refused for incomplete fields. Only page 0 returns false.
            errorText = null;
            if (pageIndex == 0)
            {
                return false;
            }
            ShowPage(pageIndex - 1);
            return true;
        }

        /// <summary>
        /// Creates and commits the Appraisal; returns null, with ErrorText set and the wizard on
        /// the first incomplete page, when a page is incomplete.
        /// </summary>
        public Appraisal Finish()
        {
            // Pages are checked from the first, so the earliest incomplete one is shown. With no
            // reviewer chosen and the end date before the start date, page 0 is shown with "Choose
            // the reviewer."
            for (int i = 0; i < pages.Length; i++)
            {
                errorText = CheckPage(i);
                if (errorText != null)
                {
                    ShowPage(i);
                    return null;
                }
            }
            // The Appraisal is created in the same session as the selected lookup objects it
            // references.
            Appraisal appraisal = new Appraisal(objectSpace.Session);
            appraisal.Appraisee = Appraisee;
            appraisal.Appraiser = Appraiser;
            appraisal.AppraisalDate = AppraisalDate;
            appraisal.StartDate = StartDate;
            appraisal.EndDate = EndDate;
            appraisal.DueDate = DueDate;
            appraisal.ScheduleType = ScheduleType;
            appraisal.ReviewStatus = ReviewStatus;
            appraisal.Save();
            // Save marks the object for storing, and CommitChanges writes it to the database.
            objectSpace.CommitChanges();
            return appraisal;
        }

        private void backButton_Click(object sender, EventArgs e)
        {
            MoveBack();
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            MoveNext();
        }

        private void finishButton_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only when an Appraisal was created. Otherwise it stays
            // open on the failing page with its message.
            if (Finish() != null)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
