/*
 * Restyles the navigation bar of the window this controller belongs to. Once the controller is
 * activated, it subscribes to the window's TemplateChanged event. Each time that event fires with
 * a template present, the handler scans the template's containers for NavBarControl instances. It
 * switches each of them to the navigation pane paint style and sets every group in them to show
 * large icons with text.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.Win.Templates.ActionControls;
using DevExpress.ExpressApp.Win.Templates.Bars;
using DevExpress.ExpressApp.Win.Templates.Docking;
using DevExpress.ExpressApp.Win.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using System.Reflection;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Win.Editors;
using TMS.Module.Recruitment;
using DevExpress.XtraNavBar;
using DevExpress.ExpressApp.Templates;


namespace TMS.Module.Win
{
    public partial class NavBarController : WindowController
    {
        public NavBarController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void NavBarController_Activated(object sender, EventArgs e)
        {
            // Styling is deferred to TemplateChanged, so the nav bar is restyled each time the
            // window receives or replaces its template.
            Window.TemplateChanged += new EventHandler(Window_TemplateChanged);
        }
        private void Window_TemplateChanged(object sender, EventArgs e)
        {
            // When the event leaves the window without a template, nothing is styled.
            if (Window.Template != null)
            {
                
                NavBarControl navBar = null;
                // The cast requires the template to implement IFrameTemplate. Every container is
                // checked, and each one that is a NavBarControl is restyled, so two nav bars would
                // both be changed.
                foreach (object container in ((DevExpress.ExpressApp.Templates.IFrameTemplate)Window.Template).GetContainers())
                {
                    if (container is NavBarControl)
                    {
                        navBar = (NavBarControl)container;
                        navBar.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
                        // Covers only the groups present when the template changes; for example,
                        // three groups give indices 0 to 2. Groups added afterwards are not
                        // restyled here.
                        for (int i = 0; i < navBar.Groups.Count; i++)
                        {
                            NavBarGroup group = navBar.Groups[i];
                            group.GroupStyle = DevExpress.XtraNavBar.NavBarGroupStyle.LargeIconsText;
                        }
                    }
                }
            }
        }
    }
}
