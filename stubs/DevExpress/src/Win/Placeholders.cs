// Stand-in for DevExpress WinForms suites: namespaces the project imports but takes nothing from.
namespace DevExpress.ExpressApp.Win.Templates.Bars {
    internal static class WinTemplatesBarsNamespaceAnchor { }
}
namespace DevExpress.ExpressApp.Win.Templates.Docking {
    internal static class WinTemplatesDockingNamespaceAnchor { }
}
namespace DevExpress.XtraBars.Docking {
    internal static class XtraBarsDockingNamespaceAnchor { }
}
namespace DevExpress.XtraGrid.Views.Grid {
    /// <summary>
    /// Only an empty class here, while DevExpress puts GridView in this namespace.
    /// </summary>
    internal static class XtraGridViewsGridNamespaceAnchor { }
}
namespace DevExpress.XtraTreeList {
    internal static class XtraTreeListNamespaceAnchor { }
}
namespace DevExpress.XtraPrinting {
    internal static class XtraPrintingNamespaceAnchor { }
}
namespace DevExpress.ExpressApp.Win.Utils {
    internal static class WinUtilsNamespaceAnchor { }
}
