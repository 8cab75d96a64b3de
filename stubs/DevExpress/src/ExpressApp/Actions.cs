// Stand-in for DevExpress XAF: actions (simple, popup window, single choice) that controllers register and templates show.
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DevExpress.ExpressApp.Actions {
    public abstract class ActionBase : Component {
        private readonly BoolList active = new BoolList();
        private int updateCount;

        protected ActionBase(IContainer container) {
            if (container != null) container.Add(this);
            active.Changed += delegate { RaiseChanged(); };
        }
        public string Id { get; set; }
        public string Caption { get; set; }
        public string Category { get; set; }
        public string ImageName { get; set; }
        public string ToolTip { get; set; }
        public BoolList Active { get { return active; } }
        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() {
            if (updateCount > 0 && --updateCount == 0) RaiseChanged();
        }

        internal Controller Controller { get; set; }
        internal XafApplication Application { get { return Controller == null ? null : Controller.Application; } }
        // Shown while its controller is active and its own Active holds.
        internal bool Visible { get { return Controller != null && Controller.IsActive && active.ResultValue; } }
        internal event EventHandler Changed;
        internal void RaiseChanged() {
            if (updateCount > 0) return;
            if (Changed != null) Changed(this, EventArgs.Empty);
        }
    }

    public delegate void SimpleActionExecuteEventHandler(object sender, SimpleActionExecuteEventArgs e);

    public class SimpleActionExecuteEventArgs : EventArgs {
        internal SimpleActionExecuteEventArgs() { }
    }

    public class SimpleAction : ActionBase {
        public SimpleAction(IContainer container) : base(container) { }
        public event SimpleActionExecuteEventHandler Execute;
        internal void DoExecute() {
            if (Execute != null) Execute(this, new SimpleActionExecuteEventArgs());
        }
    }

    public delegate void CustomizePopupWindowParamsEventHandler(object sender, CustomizePopupWindowParamsEventArgs e);
    public delegate void PopupWindowShowActionExecuteEventHandler(object sender, PopupWindowShowActionExecuteEventArgs e);

    public class CustomizePopupWindowParamsEventArgs : EventArgs {
        internal CustomizePopupWindowParamsEventArgs() { }
        public View View { get; set; }
    }

    public class PopupWindowShowActionExecuteEventArgs : EventArgs {
        internal PopupWindowShowActionExecuteEventArgs(Window popupWindow) {
            PopupWindow = popupWindow;
        }
        public Window PopupWindow { get; private set; }
    }

    public class PopupWindowShowAction : ActionBase {
        public PopupWindowShowAction(IContainer container) : base(container) { }
        public string AcceptButtonCaption { get; set; }
        public string CancelButtonCaption { get; set; }
        public event CustomizePopupWindowParamsEventHandler CustomizePopupWindowParams;
        public event PopupWindowShowActionExecuteEventHandler Execute;

        // Asks the controller for the popup's view, builds a window around it (with its own controllers)
        // and hands it to the application to show; null when no view was given.
        internal Window ShowPopupWindow() {
            CustomizePopupWindowParamsEventArgs args = new CustomizePopupWindowParamsEventArgs();
            if (CustomizePopupWindowParams != null) CustomizePopupWindowParams(this, args);
            if (args.View == null) return null;
            Window popup = Application.CreateWindow(false, null);
            popup.PopupAction = this;
            popup.SetView(args.View);
            Application.ShowPopupWindow(popup);
            return popup;
        }
        // OK: raises Execute, then commits a detail view's object space and closes the popup.
        internal void Accept(Window popup) {
            if (Execute != null) Execute(this, new PopupWindowShowActionExecuteEventArgs(popup));
            if (popup.View is DetailView) popup.View.ObjectSpace.CommitChanges();
            popup.Close();
        }
        // Cancel: drops the popup's changes.
        internal void Cancel(Window popup) {
            if (popup.View != null) popup.View.ObjectSpace.Rollback();
            popup.Close();
        }
    }

    public class ChoiceActionItem {
        public ChoiceActionItem(DictionaryNode info, object data) {
            Info = info;
            Data = data;
        }
        internal DictionaryNode Info { get; private set; }
        public object Data { get; private set; }
        public string Id { get { return Info == null ? string.Empty : Info.GetAttributeValue("ID"); } }
        internal string Caption { get { return Info == null ? Id : Info.GetCaption(Id); } }
    }

    public delegate void SingleChoiceActionExecuteEventHandler(object sender, SingleChoiceActionExecuteEventArgs e);

    public class SingleChoiceActionExecuteEventArgs : EventArgs {
        internal SingleChoiceActionExecuteEventArgs(ChoiceActionItem item) {
            SelectedChoiceActionItem = item;
        }
        public ChoiceActionItem SelectedChoiceActionItem { get; private set; }
    }

    public class SingleChoiceAction : ActionBase {
        private readonly List<ChoiceActionItem> items = new List<ChoiceActionItem>();
        public SingleChoiceAction(IContainer container) : base(container) { }
        public List<ChoiceActionItem> Items { get { return items; } }
        public event SingleChoiceActionExecuteEventHandler Execute;
        internal ChoiceActionItem SelectedItem { get; private set; }
        public void DoExecute(ChoiceActionItem item) {
            SelectedItem = item;
            if (Execute != null) Execute(this, new SingleChoiceActionExecuteEventArgs(item));
            RaiseChanged();
        }
    }
}
