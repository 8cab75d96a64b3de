/*
 * Exposes the inherited Module behavior, that is its schema, Default variant generation and diff
 * conversion, as a sealed toolbox-visible component with designer metadata and no logic of its
 * own.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.ExpressApp.Core.DictionaryHelpers;

namespace DevExpress.ExpressApp.ViewVariantsModule {
    [ToolboxItem(true), Description("Allows you to create several variants of a List View. Includes an Action that allows end-users to switch between different List View variants."), EditorBrowsable(EditorBrowsableState.Always), Browsable(true), ToolboxBitmap(typeof(ViewVariantsModule), "Resources.ViewVariantsModule.ico")]
    public sealed class ViewVariantsModule : Module {
        public ViewVariantsModule() : base() { }
    }
}
