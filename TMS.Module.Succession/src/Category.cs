/*
 * Abstract persistent base that lets objects act as tree nodes. Each subclass supplies its own
 * parent and children through the protected overrides. The explicit ITreeNode members forward to
 * those overrides and to the persisted Name, so tree views read the same shape for a root as for a
 * leaf.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;

namespace TMS.Module.Succession {

    public abstract class Category : BaseObject, ITreeNode {
        public Category(Session session)
            : base(session) {
        }

        private string name;

        public string Name {
            get {
                return name;
            }
            set {
                SetPropertyValue("Name", ref name, value);
            }
        }

        protected abstract ITreeNode Parent {
            get;
        }
        ITreeNode ITreeNode.Parent {
            get {
                return Parent;
            }
        }

        /// <summary>
        /// Returned as the node's child list; a leaf can hand back an empty list.
        /// </summary>
        protected abstract IBindingList Children {
            get;
        }
        IBindingList ITreeNode.Children {
            get {
                return Children;
            }
        }

        string ITreeNode.Name {
            get {
                return Name;
            }
        }
    }
}
