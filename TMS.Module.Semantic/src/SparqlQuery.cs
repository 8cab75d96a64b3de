/*
 * Persistent record for a saved SPARQL query, listed under the Semantic navigation group, holding
 * a required description, the required query text and the last result written by
 * RunSparqlQueryController.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace TMS.Module.Semantic {
    [NavigationItem("Semantic")]
    [DefaultClassOptions()]
    public class SparqlQuery : BaseObject {
        private string description;
        [RuleRequiredField("RuleRequiredField for SparqlQuery.Description", DefaultContexts.Save)]
        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }
        private string query;
        /// <summary>
        /// The large Size lets long query texts be stored, and the required-field rule blocks
        /// saving while the query is empty.
        /// </summary>
        [Size(1073741823)]
        [RuleRequiredField("RuleRequiredField for SparqlQuery.Query", DefaultContexts.Save)]
        public string Query {
            get { return query; }
            set { SetPropertyValue("Query", ref query, value); }
        }
        private string queryResult;
        [Size(1073741823)]
        public string QueryResult {
            get { return queryResult; }
            set { SetPropertyValue("QueryResult", ref queryResult, value); }
        }
        public SparqlQuery(Session session) : base(session) {
        }
    }
}
