/*
 * A named lookup object for rating types, shown under the Recruitment navigation group and
 * referenced by EvaluationDetail.RatingType. Name is the text shown wherever a detail refers to a
 * rating type, and the required-field rule blocks saving while it is empty.
 */
namespace TMS.Module.Recruitment {
    using System.ComponentModel;
    using DevExpress.Xpo;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;

    [DefaultClassOptions]
    [NavigationItem("Recruitment")]
    [DefaultProperty("Name")]
    public class RatingType : BaseObject {
        public RatingType(Session session) : base(session) { }
        string name;
        [RuleRequiredField("RuleRequiredField for RatingType.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        string description;
        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

    }
}
