using System.IO;
using System.Linq;
using System.Reflection;

namespace Melvavel.Helper
{
    public static class ResourceLoader
    {
        /// <summary>
        /// Reads the embedded resource of assembly whose name ends with fileName.
        /// </summary>
        public static string GetEmbeddedResourceString(Assembly assembly, string fileName)
        {
            var resourceName = assembly.GetManifestResourceNames().First(name => name.EndsWith(fileName));
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
