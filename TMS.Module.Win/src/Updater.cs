/*
 * Database updater for this module that only runs the base ModuleUpdater logic after a schema
 * update, adding no changes of its own.
 */
using System;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo;

namespace TMS.Module.Win {
    public class Updater : ModuleUpdater
    {
        public Updater(Session session, Version currentDBVersion) : base(session, currentDBVersion) { }
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();
        }
    }
}
