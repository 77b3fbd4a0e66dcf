using System;
using System.IO;

namespace Briletia.Helpers
{
    using Extensions;
    using UnityEngine;

    public static class PathHelper
    {
        #region Constants

        private const string ResourcesFolderName = "Resources";

        #endregion Constants

        /// <summary>
        /// Application path, unified with separator on the end (slash or backslash)
        /// </summary>
        private static readonly string APPLICATION_PATH;

        /// <summary>
        /// Runs once before first use. The trailing separator lets folder names be appended
        /// directly.
        /// </summary>
        static PathHelper()
        {
            APPLICATION_PATH = UnifySeparators(Application.dataPath) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// Creates each missing directory along the way, so this call writes to disk. The returned
        /// path always ends with a separator. Null or empty names are skipped and logged.
        /// </summary>
        public static string GetApplicationFolder(params string[] folderStructure)
        {
            string path = APPLICATION_PATH;

            foreach (string folder in folderStructure)
            {
                if (string.IsNullOrEmpty(folder))
                {
                    BriletiaLogger.LogFormat(typeof(PathHelper), "Skipping empty folder string at path {0}", path);
                    continue;
                }

                path += folder + Path.DirectorySeparatorChar;

                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
            }

            return path;
        }

        /// <summary>
        /// No trailing separator is added. No parts give an empty string.
        /// </summary>
        public static string ConcatPath(params string[] parts)
        {
            return parts.ToConcattedString(Path.DirectorySeparatorChar, false);
        }

        /// <summary>
        /// Gets the required path, for setting or creating new file
        /// </summary>
        public static string GetResourcesFolder(params string[] folderStructure)
        {
            // "Resources" is put first so folders are created under dataPath/Resources. Example:
            // ("UI", "Icons") returns "UI/Icons/" with the platform separator.
            return ToResourcePath(GetApplicationFolder(folderStructure.Insert(0, ResourcesFolderName)));
        }

        /// <summary>
        /// Removes the Resources section from the path string (or whole path, if resources folder is not in the path), removes the extension string, and removes the starting backslash, if necessary.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ToResourcePath(string path)
        {
            if (path == null)
            {
                Debug.LogError("Can't get Resource Path from NULL!");
                return null;
            }

            path = UnifySeparators(path);

            // Matches the last folder named Resources, not the text inside another name. Without
            // one, the whole path is kept.
            char separator = Path.DirectorySeparatorChar;
            int resourceIndex = (separator + path + separator).LastIndexOf(separator + ResourcesFolderName + separator);
            if (resourceIndex >= 0)
            {
                path = path.Substring(resourceIndex + ResourcesFolderName.Length);
            }

            // Example: "Assets/Resources/Sprites/Hero.png" becomes "Sprites/Hero".
            if (Path.HasExtension(path))
            {
                path = path.Substring(0, path.Length - Path.GetExtension(path).Length);
            }

            // A name ending in a period has no extension for HasExtension, so its trailing dots
            // are trimmed here.
            path = path
                .TrimStart(Path.DirectorySeparatorChar)
                .TrimEnd('.');

            return path;
        }

        public static string UnifySeparators(string path)
        {
            return path.Replace('/', Path.DirectorySeparatorChar).Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
