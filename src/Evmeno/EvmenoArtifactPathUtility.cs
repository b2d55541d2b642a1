/*
 * Computes absolute directory paths for tool output under the Unity project folder, grouped into a
 * date folder. ResolveProjectPath_Func picks the given path or a fallback, unifies separators and
 * roots relative paths at GetCurrentProjectRoot_Func. NormalizePath_Func then makes the path
 * absolute with no trailing separator. The dated-path methods add an optional sanitized child
 * folder and the date folder. Paths are only computed here; no directory is created.
 */
using System;
using System.Globalization;
using System.IO;

namespace Evmeno
{
    public static class EvmenoArtifactPathUtility
    {
        public const string ArtifactRootRelativePath = "카라리";
        public const string McpOutputRootRelativePath = "카라리/MCP";
        public const string VisualCaptureOutputRootRelativePath = "카라리/촬영물";
        public const string RuntimeTraceOutputRootRelativePath = "카라리/런타임추적";

        /// <summary>
        /// A fixed culture keeps the weekday name in date folders Korean, whatever the machine's
        /// culture is.
        /// </summary>
        private static readonly CultureInfo KoreanCultureInfo = CultureInfo.GetCultureInfo("ko-KR");

        /// <summary>
        /// Gives year-month-day followed by the full Korean weekday name in parentheses, taken from
        /// the value's clock time without any time zone conversion.
        /// </summary>
        public static string BuildDateFolderName_Func(DateTime _localDateTime)
        {
            return _localDateTime.ToString("yyyy-MM-dd(dddd)", KoreanCultureInfo);
        }

        /// <summary>
        /// Uses the offset's own clock time, so a UTC offset gives a UTC-based folder name.
        /// </summary>
        public static string BuildDateFolderName_Func(DateTimeOffset _localDateTime)
        {
            return BuildDateFolderName_Func(_localDateTime.DateTime);
        }

        public static string GetDatedArtifactDirectoryPath_Func(string _toolRelativePath, DateTime _localDateTime)
        {
            string artifactRootPath = ResolveProjectPath_Func(_toolRelativePath, ArtifactRootRelativePath);
            return Path.Combine(artifactRootPath, BuildDateFolderName_Func(_localDateTime));
        }

        /// <summary>
        /// Despite the parameter name, a relative path is also accepted and rooted at the project
        /// folder. A blank child name becomes the fallback folder name.
        /// </summary>
        public static string GetDatedArtifactDirectoryPath_Func(string _toolRootAbsolutePath, string _childDirectoryName, DateTime _localDateTime)
        {
            string artifactRootPath = ResolveProjectPath_Func(_toolRootAbsolutePath, ArtifactRootRelativePath);
            string resolvedChildDirectoryName = SanitizeDirectoryName_Func(_childDirectoryName, "기타");
            return Path.Combine(artifactRootPath, resolvedChildDirectoryName, BuildDateFolderName_Func(_localDateTime));
        }

        /// <summary>
        /// Order of choice is the trimmed path, then the fallback, then ArtifactRootRelativePath,
        /// so the result is never empty.
        /// </summary>
        public static string ResolveProjectPath_Func(string _pathStr, string _fallbackRelativePathStr)
        {
            string resolvedPathStr = string.IsNullOrWhiteSpace(_pathStr) == false ? _pathStr.Trim() : _fallbackRelativePathStr;

            if (string.IsNullOrWhiteSpace(resolvedPathStr))
                resolvedPathStr = ArtifactRootRelativePath;

            resolvedPathStr = resolvedPathStr.Replace('/', Path.DirectorySeparatorChar)
                .Replace('\\', Path.DirectorySeparatorChar);

            // Rooted paths are kept where they point and are not placed under the project folder.
            if (Path.IsPathRooted(resolvedPathStr))
                return NormalizePath_Func(resolvedPathStr);

            return NormalizePath_Func(Path.Combine(GetCurrentProjectRoot_Func(), resolvedPathStr));
        }

        public static string GetCurrentProjectRoot_Func()
        {
            // This is the parent of Application.dataPath, which in the editor is the folder
            // holding Assets.
            return NormalizePath_Func(Path.GetFullPath(Path.Combine(UnityEngine.Application.dataPath, "..")));
        }

        public static string NormalizePath_Func(string _pathStr)
        {
            if (string.IsNullOrWhiteSpace(_pathStr))
                return string.Empty;

            return Path.GetFullPath(_pathStr.Replace('/', Path.DirectorySeparatorChar)
                .Replace('\\', Path.DirectorySeparatorChar))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        }

        /// <summary>
        /// Each character the platform forbids in file names, such as '/', becomes '_', so "a/b"
        /// yields "a_b". A blank name returns the fallback unchanged.
        /// </summary>
        public static string SanitizeDirectoryName_Func(string _directoryName, string _fallbackName)
        {
            string resolvedDirectoryName = string.IsNullOrWhiteSpace(_directoryName) == false
                ? _directoryName.Trim()
                : _fallbackName;

            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();

            for (int i = 0; i < invalidFileNameChars.Length; i++)
                resolvedDirectoryName = resolvedDirectoryName.Replace(invalidFileNameChars[i], '_');

            return string.IsNullOrWhiteSpace(resolvedDirectoryName) == false ? resolvedDirectoryName : _fallbackName;
        }
    }
}
