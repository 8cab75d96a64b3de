/*
 * Plugs view variants into the application model: the schema comes from a Schema.xml resource in
 * the assembly of the runtime type, UpdateModel adds the Default variant to list views, and
 * ConvertDiffs upgrades older stored differences.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base.Tracing;

namespace DevExpress.ExpressApp.ViewVariantsModule {
    [Browsable(false), ToolboxItem(false), EditorBrowsable(EditorBrowsableState.Never)]
    [Obsolete("Use the ViewVariantsModule instead")]
    public class Module : ModuleBase, ISchemaUpdater {
        private Version ctp2beta = new Version("1.0.2720.0");
        
        private Ctp2BetaVariantsConverter converter = new Ctp2BetaVariantsConverter();
        public override Schema GetSchema() {
		    return new Schema(new DictionaryXmlReader().ReadFromResource(GetType().Assembly, "Schema.xml"));
        }
        public override void UpdateModel(Dictionary model) {
            base.UpdateModel(model);
            new DefaultVariantGenerator().Customize(model);
        }
        public void ConvertDiffs(Dictionary actualModel, Dictionary diffs, Version diffsVersion) {
            // Only diffs older than 1.0.2720.0 are converted, e.g. 1.0.2700.0 is converted while
            // 1.0.2720.0 is not; the flag is cleared first so the warning reflects this run alone.
            if(diffsVersion < ctp2beta) {
                converter.OldVariantsFound = false;
                converter.Convert(diffs);
                if(converter.OldVariantsFound) {
                    Tracer.LogWarning("View variants has old format. You should convert your customized model into a new format to make your app start faster.");
                }
            }
        }
    }
}
