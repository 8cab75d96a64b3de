/*
 * Persistent lookup entry for a contribution level, listed under the Succession navigation group
 * and referenced by Succession records; the updater seeds High, Medium and Low.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using TMS.Module;

namespace TMS.Module.Succession
{
    [DefaultClassOptions]
    [NavigationItem("Succession")]
    public class ContributionRank : BaseObject
    {
        #region Public Constructors

        public ContributionRank(Session session) : base(session)
        {
        }
        #endregion Public Constructors

        #region Public Properties
        private string name;
        /// <summary>
        /// Saving fails validation while Name is empty, so each stored rank has a name for lookups
        /// and for the updater's name-based existence checks.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for ContributionRank.name",DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }
        private string description;
        public string Description
        {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }
        #endregion Public Properties
    }
}
