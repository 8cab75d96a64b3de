/*
 * Holds the lookup record that classifies a Competence. Name is required for saving, and
 * DefaultProperty makes it the text that stands for an instance. Updater seeds Skill, Behaviour
 * and Knowledge.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;


namespace TMS.Module.Competency {
    [DefaultClassOptions]
    [NavigationItem("Competency")]
    [DefaultProperty("Name")]
    public class CompetenceType : BaseObject {
        public CompetenceType(Session session) : base(session) { }

        string name;
        [RuleRequiredField("RuleRequiredField for CompetenceType.Name", DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }
    }
}
