/*
 * Holds the outgoing mail server, port and sender address as one persisted record. GetInstance
 * asks the session for any EmailSetting, with no criteria. When none exists, it creates and saves
 * one whose server and address are null and whose port is 0 until set.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module {
    /// <summary>
    /// The single outgoing-mail setting; GetInstance returns it, creating it on first use.
    /// </summary>
    public class EmailSetting : BaseObject
    {
        public EmailSetting(Session session) : base(session) { }

        private string smtpServer;
        public string SmtpServer
        {
            get { return smtpServer; }
            set { SetPropertyValue<string>("SmtpServer", ref smtpServer, value); }
        }

        private int smtpPort;
        public int SmtpPort
        {
            get { return smtpPort; }
            set { SetPropertyValue<int>("SmtpPort", ref smtpPort, value); }
        }

        private string senderAddress;
        public string SenderAddress
        {
            get { return senderAddress; }
            set { SetPropertyValue<string>("SenderAddress", ref senderAddress, value); }
        }

        public static EmailSetting GetInstance(Session session)
        {
            // A null criteria matches any stored EmailSetting. If several exist, this code does
            // not choose which one is returned.
            EmailSetting result = session.FindObject<EmailSetting>(null);
            if (result == null)
            {
                result = new EmailSetting(session);
                result.Save();
            }
            return result;
        }
    }
}
