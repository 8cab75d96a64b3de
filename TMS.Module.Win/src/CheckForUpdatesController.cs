/*
 * Adds an "About" action that checks for a newer release of the running program. It reads an XML
 * document from a fixed HTTPS address and takes the text of its "version" and "url" elements. It
 * then compares that version with the executing assembly's version. If the remote one is higher,
 * it asks the user and opens the download address. Any failure while fetching or parsing is
 * swallowed, so the user then sees the "no version" message instead of an error.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Diagnostics;
using System.Xml;
using System.Reflection;

namespace TMS.Module.Win
{
    public class CheckForUpdatesController : WindowController
    {
        /// <summary>
        /// Owns the action created in InitializeComponent; disposing it in Dispose also disposes
        /// the action.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction CheckForUpdatesAction;
        public CheckForUpdatesController()
        {
            // InitializeComponent must run first so the container already holds the action that
            // RegisterActions picks up.
            InitializeComponent();
            RegisterActions(components);
        }

        private void CheckForUpdatesAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            Version version = null;
            string url = "";
            try
            {
                string xmlUrl = "https://updates.example/tms_win_version.xml";
                XmlTextReader reader = new XmlTextReader(xmlUrl);
                reader.DtdProcessing = DtdProcessing.Ignore;
                reader.MoveToContent();
                string elementName = "";
                // Only a document whose root element is "tmswin" is read; any other root leaves
                // version null.
                if ((reader.NodeType == XmlNodeType.Element) && (reader.Name == "tmswin"))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType == XmlNodeType.Element)
                        {
                            // The most recent element name is remembered so that the next text
                            // node is credited to it; a repeated "version" or "url" element
                            // overwrites the earlier value.
                            elementName = reader.Name;
                        }
                        else
                        {
                            if ((reader.NodeType == XmlNodeType.Text) && (reader.HasValue))
                                switch (elementName)
                                {
                                    case "version":
                                        // Malformed text such as "1.x" makes the Version
                                        // constructor throw, which ends the read through the empty
                                        // catch below.
                                        version = new Version(reader.Value);
                                        break;
                                    case "url":
                                        url = reader.Value;
                                        break;
                                }
                        }
                    }
                }
                reader.Close();
            }
            catch (Exception)
            {
            }
            // Reached both after a full read and after any swallowed exception, so version may be
            // null or partly read here.
            Version currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
            if (version == null)
            {
                MessageBox.Show("Could not check for updates: the update server sent no version.");
            }
            else if (currentVersion.CompareTo(version) < 0)
            {
                string msg = "New version detected.";
                string prompt = "Download Lorbero Talent Management Suite " + version + " ?";
                if (DialogResult.Yes == MessageBox.Show(prompt, msg, MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                {
                    Uri downloadUri;
                    // The address is opened only when it is absolute and uses https; otherwise
                    // answering Yes does nothing further.
                    if (Uri.TryCreate(url, UriKind.Absolute, out downloadUri)
                        && downloadUri.Scheme == Uri.UriSchemeHttps)
                    {
                        Process.Start(url);
                    }
                }
            }
            else
            {
                // Equal or higher local versions both land here.
                MessageBox.Show("You are running the latest version.");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CheckForUpdatesAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // CheckForUpdatesAction
            // 
            this.CheckForUpdatesAction.Caption = "Check For Updates";
            this.CheckForUpdatesAction.Category = "About";
            this.CheckForUpdatesAction.Id = "CheckForUpdatesAction";
            this.CheckForUpdatesAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.CheckForUpdatesAction_Execute);
        }
        #endregion
    }
}
