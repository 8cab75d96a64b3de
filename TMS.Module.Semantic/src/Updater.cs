/*
 * Database updater for the module that adds no data of its own: after a schema update it only runs
 * the base logic.
 */
using System;
using DevExpress.Xpo;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Updating;

namespace TMS.Module.Semantic {
    public class Updater: ModuleUpdater {
        public Updater(Session session, Version currentDBVersion) : 
            base(session, currentDBVersion) {
        }
        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();
        }
    }
}
