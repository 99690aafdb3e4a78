/*
 * Registers the site's script and style bundles in the given collection, each under a virtual path
 * that views refer to, and sets whether bundling and minification run. The {version} and * tokens
 * in include paths let one pattern match whichever matching file sits in the Scripts or Content
 * folder. Stylesheets with relative url() references get a CSS rewrite transform, so those urls
 * still resolve once the file is served from the bundle's path.
 */
using System.Web.Optimization;
using ManagementServer.Web.Configuration;

namespace ManagementServer.Web.App_Start
{
    public class BundleConfig
    {
        // For more information on bundling, visit http://go.microsoft.com/fwlink/?LinkId=301862
        public static void RegisterBundles(BundleCollection bundles, bool enableOptimizations)
        {
            // This sets a global static flag, not a property of the passed collection. When true,
            // each bundle is served combined and minified; when false, its files are emitted one
            // by one.
            BundleTable.EnableOptimizations = enableOptimizations;

            bundles.Add(new ScriptBundle("~/bundles/jquery").Include(
                        "~/Scripts/jquery-{version}.js"));

            bundles.Add(new ScriptBundle("~/bundles/jqueryui").Include(
                        "~/Scripts/jquery-ui-{version}.js"));

            bundles.Add(new ScriptBundle("~/bundles/jqueryval").Include(
                        "~/Scripts/jquery.validate.min.js",
                        "~/Scripts/jquery.validate.unobtrusive.min.js"));

            bundles.Add(new ScriptBundle("~/bundles/signalr").Include(
                "~/Scripts/jquery.signalR-{version}.js"));

            bundles.Add(new ScriptBundle("~/bundles/kendo").Include(
                "~/Scripts/kendo/2020.3.915/kendo.all.min.js")
                .Include("~/Scripts/kendo/2020.3.915/kendo.aspnetmvc.min.js"));

            // Each Kendo stylesheet is read from a configurable content path and rewritten, so its
            // relative urls keep working when it is served from ~/Content/kendo/css.
            bundles.Add(new StyleBundle("~/Content/kendo/css").Include(
                    KendoUI.RelativeContentPath + "/kendo.common.min.css", new CssRewriteUrlTransformWrapper())
                .Include(KendoUI.RelativeContentPath + "/kendo.rtl.min.css", new CssRewriteUrlTransformWrapper())
                .Include(KendoUI.RelativeContentPath + "/kendo.bootstrap.min.css", new CssRewriteUrlTransformWrapper()));

            // Clearing first drops the framework's default ignore patterns, so only the three
            // rules below apply. Files ending in .debug.js are skipped only while optimizations
            // are enabled.
            bundles.IgnoreList.Clear();
            bundles.IgnoreList.Ignore("*.intellisense.js");
            bundles.IgnoreList.Ignore("*-vsdoc.js");
            bundles.IgnoreList.Ignore("*.debug.js", OptimizationMode.WhenEnabled);

            // Use the development version of Modernizr to develop with and learn from. Then, when you're
            // ready for production, use the build tool at http://modernizr.com to pick only the tests you need.
            bundles.Add(new ScriptBundle("~/bundles/modernizr").Include(
                        "~/Scripts/modernizr-*"));

            bundles.Add(new ScriptBundle("~/bundles/bootstrap").Include(
                      "~/Scripts/bootstrap.js",
                      "~/Scripts/respond.js"));

            // site.css is added without the rewrite transform, so its relative urls resolve
            // against the bundle path ~/Content/css, which shares the ~/Content folder.
            bundles.Add(new StyleBundle("~/Content/css").Include(
                      "~/Content/bootstrap.css", new CssRewriteUrlTransformWrapper())
                      .Include("~/Content/site.css")
                      .Include("~/Content/fontawesome-all.min.css", new CssRewriteUrlTransformWrapper()));

            bundles.Add(new StyleBundle("~/Content/themes/base/css").Include(
                        "~/Content/themes/base/jquery-ui.css"));

            bundles.Add(new ScriptBundle("~/bundles/jsnlog").Include(
                        "~/Scripts/jsnlog.js"));

            bundles.Add(new ScriptBundle("~/bundles/filesize").Include(
                        "~/Scripts/filesize.js"));

            bundles.Add(new ScriptBundle("~/bundles/humanize-duration").Include(
                        "~/Scripts/humanize-duration.js"));
        }
    }
}
