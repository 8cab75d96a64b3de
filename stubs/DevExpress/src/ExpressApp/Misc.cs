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
        /// <summary>
        /// This stub returns fixed English text for one known id and gives back the id itself for
        /// any other; XAF looks the message up in its localizable resources.
        /// </summary>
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
        /// <summary>
        /// The dictionary argument is neither kept nor used in this stub, unlike XAF, where the
        /// adapter works from that XPO dictionary to supply type metadata.
        /// </summary>
        public XpoTypesInfoAdapter(XPDictionary dictionary) { }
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

    // No image art ships with the stand-in: every image is a blank tinted square, so the icon's place shows.
    public class ImageLoader {
        private static readonly Dictionary<int, Image> cache = new Dictionary<int, Image>();
        private ImageLoader() { }
        public static ImageLoader Instance { get; } = new ImageLoader();
        public ImageInfo GetImageInfo(string imageName) {
            return new ImageInfo(Placeholder(16));
        }
        internal static Image Placeholder(int size) {
            Image image;
            if (!cache.TryGetValue(size, out image)) {
                Bitmap bitmap = new Bitmap(size, size);
                using (Graphics g = Graphics.FromImage(bitmap)) {
                    g.Clear(Color.FromArgb(198, 214, 236));
                }
                cache[size] = image = bitmap;
            }
            return image;
        }
    }
}

namespace DevExpress.ExpressApp.SystemModule {
    internal static class SystemModuleNamespaceAnchor { }
}

namespace DevExpress.ExpressApp.Validation {
    internal static class ValidationNamespaceAnchor { }
}

namespace DevExpress.ExpressApp.Core.DictionaryHelpers {
    internal static class DictionaryHelpersNamespaceAnchor { }
}
