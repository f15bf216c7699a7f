/*
 * Base addresses for the REST API and its token host; they are static fields, so they can be
 * reassigned at runtime.
 */
namespace Melvavel.Helper
{
    public static class ApiConstant
    {
        //static URL
        public static string BaseUri = "https://apidev.labcloud.example/api";

        // token url
        public static string BaseTokenUri = "https://apidev.labcloud.example";
    }
}
