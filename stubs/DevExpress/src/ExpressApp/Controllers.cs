// Stand-in for DevExpress XAF: controllers (per-window instances that own actions) and the BoolList that gates them.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.ExpressApp {
    // A set of named conditions; the result holds when every item is true (an empty list holds).
    public class BoolList {
        private readonly Dictionary<string, bool> items = new Dictionary<string, bool>();
        public void SetItemValue(string key, bool value) {
            bool old;
            if (items.TryGetValue(key, out old) && old == value) return;
            items[key] = value;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
        internal bool ResultValue { get { foreach (bool value in items.Values) if (!value) return false; return true; } }
        internal event EventHandler Changed;
    }

    public class Controller : Component {
        private readonly List<ActionBase> actions = new List<ActionBase>();
        private readonly BoolList active = new BoolList();

        public Controller() {
            active.Changed += delegate { UpdateActivity(); };
        }
        public BoolList Active { get { return active; } }
        public XafApplication Application { get; internal set; }
        public event EventHandler Activated;
        internal Frame Frame { get; set; }
        internal bool IsActive { get; private set; }
        internal IList<ActionBase> Actions { get { return actions; } }

        protected void RegisterActions(IContainer components) {
            if (components == null) return;
            foreach (IComponent component in components.Components) {
                ActionBase action = component as ActionBase;
                if (action != null && !actions.Contains(action)) {
                    actions.Add(action);
                    action.Controller = this;
                }
            }
        }
        protected virtual void OnActivated() {
            if (Activated != null) Activated(this, EventArgs.Empty);
        }

        internal virtual bool CanActivate { get { return Frame != null && active.ResultValue; } }
        internal bool Suspended { get; set; }
        internal void UpdateActivity() {
            if (Suspended) return;
            if (!IsActive && CanActivate) {
                IsActive = true;
                OnActivated();
                RaiseActionsChanged();
            } else if (IsActive && !CanActivate) {
                IsActive = false;
                RaiseActionsChanged();
            }
        }
        internal void Deactivate() {
            if (!IsActive) return;
            IsActive = false;
        }
        internal void RaiseActionsChanged() {
            if (Frame != null) Frame.RaiseActionsChanged();
        }
    }

    public class ViewController : Controller {
        public ViewController() {
            TargetViewType = ViewType.Any;
        }
        public ViewType TargetViewType { get; set; }
        public View View { get; private set; }
        public ObjectSpace ObjectSpace { get { return View == null ? null : View.ObjectSpace; } }

        protected virtual void OnViewChanging(View view) { }

        internal override bool CanActivate {
            get { return base.CanActivate && View != null && View.Fits(TargetViewType); }
        }
        // Deactivates for the old view, lets the controller look at the new one, then activates when it fits.
        internal void SetView(View view) {
            Suspended = true;
            try {
                Deactivate();
                if (view != null) OnViewChanging(view);
                View = view;
            } finally {
                Suspended = false;
            }
            UpdateActivity();
        }
    }

    public class WindowController : Controller {
        public Window Window { get { return Frame as Window; } }
    }
}
