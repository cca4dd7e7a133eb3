/*
 * Two const key strings; as constants their values are compiled into each caller.
 */
namespace ProfileManager.Models.Misc.Template {
    public static class TemplateStaticKeys {
        public const string PathKey = "Path";
        public const string DefaultPart = "DefaultPart";
    }
}
