/*
 * Stores named rating categories. DefaultClassOptions and NavigationItem list them under
 * Performance in the navigation, and DefaultProperty shows each one by its Name.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module {
    [DefaultClassOptions]
    [NavigationItem("Performance")]
    [DefaultProperty("Name")]
    public class RatingCategory : BaseObject
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public RatingCategory(Session session) : base(session) { }
    }
}
