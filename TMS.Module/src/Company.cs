/*
 * Keeps the company name as one shared record. GetInstance asks the session for any Company, with
 * no criteria. When none exists, it creates and saves one, so callers keep getting that record
 * instead of adding another.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module {
    /// <summary>
    /// The single company record; GetInstance returns it, creating it on first use.
    /// </summary>
    [DefaultProperty("Name")]
    public class Company : BaseObject
    {
        public Company(Session session) : base(session) { }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public static Company GetInstance(Session session)
        {
            Company result = session.FindObject<Company>(null);
            if (result == null)
            {
                result = new Company(session);
                result.Save();
            }
            return result;
        }
    }
}
