// Stand-in for DevExpress XAF: small namespaces (schema updater, localization, model customizers and wrappers, types-info adapter, frame template, images, namespace anchors).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Updating {
    public interface ISchemaUpdater {
        void ConvertDiffs(Dictionary actualModel, Dictionary diffs, Version diffsVersion);
    }
}

namespace DevExpress.ExpressApp.Localization {
    public enum ExceptionId { ViewIdNotFound }

    public class SystemExceptionResourceLocalizer {
        internal static string GetText(string id) {
            switch (id) {
                case "ViewIdNotFound": return "The view with ID '{0}' was not found in the application model.";
                default: return id;
            }
        }
    }

    public class ExceptionLocalizerTemplate<TLocalizer, TEnum> {
        public static string GetExceptionMessage(TEnum id, params object[] args) {
            return string.Format(SystemExceptionResourceLocalizer.GetText(id.ToString()), args);
        }
    }
}

namespace DevExpress.ExpressApp.NodeWrappers {
    public class ListViewInfoNodeWrapper {
        internal ListViewInfoNodeWrapper(DictionaryNode node) {
            Node = node;
        }
        public DictionaryNode Node { get; private set; }
        public string Id { get { return Node.GetAttributeValue("ID"); } }
    }
}

namespace DevExpress.ExpressApp.InfoGenerators {
    using DevExpress.ExpressApp.NodeWrappers;

    // Calls OnView for every view node of the model that T wraps (ListView nodes for ListViewInfoNodeWrapper).
    public abstract class ViewCustomizer<T> {
        protected ViewCustomizer() { }
        protected abstract void OnView(T info);
        public void Customize(Dictionary model) {
            DictionaryNode views = model.RootNode.FindChildNode("Views");
            if (views == null) return;
            foreach (DictionaryNode node in new List<DictionaryNode>(views.ChildNodes)) {
                if (typeof(T) == typeof(ListViewInfoNodeWrapper) && node.Name == "ListView") {
                    OnView((T)(object)new ListViewInfoNodeWrapper(node));
                }
            }
        }
    }
}

namespace DevExpress.ExpressApp.DC.Xpo {
    public class XpoTypesInfoAdapter {
        public XpoTypesInfoAdapter(XPDictionary dictionary) {
            Dictionary = dictionary;
        }
        internal XPDictionary Dictionary { get; private set; }
    }
}

namespace DevExpress.ExpressApp.Templates {
    public interface IFrameTemplate {
        IEnumerable GetContainers();
    }
}

namespace DevExpress.ExpressApp.Utils {
    public class ImageInfo {
        internal ImageInfo(Image image) {
            Image = image;
        }
        public Image Image { get; private set; }
    }

    // No image art ships with the stand-in: every name gets a blank (transparent) 16x16 placeholder.
    public class ImageLoader {
        private static readonly ImageLoader instance = new ImageLoader();
        private readonly Dictionary<string, ImageInfo> images = new Dictionary<string, ImageInfo>();
        private ImageLoader() { }
        public static ImageLoader Instance { get { return instance; } }
        public ImageInfo GetImageInfo(string imageName) {
            ImageInfo info;
            if (!images.TryGetValue(imageName ?? string.Empty, out info)) {
                info = new ImageInfo(new Bitmap(16, 16));
                images[imageName ?? string.Empty] = info;
            }
            return info;
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule {
    public static class SystemModuleNamespaceAnchor { }
}

namespace DevExpress.ExpressApp.Validation {
    public static class ValidationNamespaceAnchor { }
}

namespace DevExpress.ExpressApp.Core.DictionaryHelpers {
    public static class DictionaryHelpersNamespaceAnchor { }
}
