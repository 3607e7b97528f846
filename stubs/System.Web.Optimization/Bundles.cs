// Stand-in for System.Web.Optimization (Microsoft.AspNet.Web.Optimization), which no registry serves here:
// bundles are kept by their virtual path and rendered as one link per file they include (no combining or minifying).
using System.Collections.Generic;
using System.Linq;

namespace System.Web.Optimization
{
    public class Bundle
    {
        internal readonly List<string> Files = new List<string>();
        public Bundle(string virtualPath) { Path = virtualPath; }
        public string Path { get; }
        public virtual Bundle Include(params string[] virtualPaths) { Files.AddRange(virtualPaths); return this; }
    }

    public class ScriptBundle : Bundle { public ScriptBundle(string virtualPath) : base(virtualPath) { } }
    public class StyleBundle : Bundle { public StyleBundle(string virtualPath) : base(virtualPath) { } }

    public class BundleCollection : List<Bundle>
    {
        public Bundle GetBundleFor(string virtualPath) => this.LastOrDefault(b => string.Equals(b.Path, virtualPath, StringComparison.OrdinalIgnoreCase));
    }

    public static class BundleTable
    {
        public static BundleCollection Bundles { get; } = new BundleCollection();
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths) => Links.Render("<script src=\"{0}\"></script>", paths);
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths) => Links.Render("<link href=\"{0}\" rel=\"stylesheet\"/>", paths);
    }

    static class Links
    {
        /// <summary>A bundle's path stands for its files; any other path is linked as it is. "~/" paths become site-absolute.</summary>
        internal static IHtmlString Render(string tag, string[] paths) => new HtmlString(string.Concat(paths
            .SelectMany(p => BundleTable.Bundles.GetBundleFor(p)?.Files ?? new List<string> { p })
            .Select(f => string.Format(tag, HttpUtility.HtmlAttributeEncode(f.StartsWith("~") ? VirtualPathUtility.ToAbsolute(f) : f)) + "\r\n")));
    }
}
