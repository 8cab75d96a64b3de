// Stand-in for DevExpress XAF: the base of the modules' database updaters.
using System;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Updating {
    public class ModuleUpdater {
        public ModuleUpdater(Session session, Version currentDBVersion) {
            Session = session;
        }
        public Session Session { get; private set; }
        public virtual void UpdateDatabaseAfterUpdateSchema() { }
    }
}
