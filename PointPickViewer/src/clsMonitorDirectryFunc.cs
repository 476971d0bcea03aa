/*
 * Polls a folder and returns files that pass the extension and name-prefix filters, each path at
 * most once. The record of returned paths is never cleared. A file deleted and recreated under the
 * same path is therefore not returned again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PointPickViewer
{
    #region フォルダ監視 (clsMonitorDirectryFunc)
    /// <summary>
    /// 監視フォルダの新しいファイルを返す (一度返したファイルは返さない)
    /// </summary>
    public class clsMonitorDirectryFunc
    {
        private HashSet<string> _setHanded = new HashSet<string>();

        public string MonitorPath { get; set; } = "";
        /// <summary>対象の拡張子 (".dat" / "dat"。空は全て)</summary>
        public string[] Extension { get; private set; } = new string[0];
        /// <summary>対象のファイル名の先頭 (空は全て)</summary>
        public string[] Prefix { get; private set; } = new string[0];

        public void SetFileExtension(string[] arrExt)
        {
            // Blank entries are dropped, so a list of only blanks means every extension. Dots and
            // spaces are kept here and stripped when matching.
            Extension = arrExt.Where(s => s.Trim().Length > 0).ToArray();
        }

        public void SetFilePrefix(string[] arrPrefix)
        {
            // Prefixes are not trimmed, and only empty strings are dropped.
            Prefix = arrPrefix.Where(s => s.Length > 0).ToArray();
        }

        /// <summary>
        /// まだ渡していない対象ファイル (名前順)
        /// </summary>
        public string[] GetFileList()
        {
            if (!Directory.Exists(MonitorPath))
            {
                return new string[0];
            }
            List<string> lstNew = new List<string>();
            // Paths are sorted ordinally, so upper-case names come before lower-case ones.
            foreach (string sFile in Directory.GetFiles(MonitorPath).OrderBy(s => s, StringComparer.Ordinal))
            {
                string sName = Path.GetFileName(sFile);
                // Comparison ignores case and the leading dot. Example: an entry ".DAT" matches
                // "a.dat", while a file with no extension matches no entry.
                bool bExt = Extension.Length == 0 || Extension.Any(s => Path.GetExtension(sName).TrimStart('.').Equals(s.Trim().TrimStart('.'), StringComparison.OrdinalIgnoreCase));
                // StartsWith here is case-sensitive.
                bool bPrefix = Prefix.Length == 0 || Prefix.Any(s => sName.StartsWith(s));
                // A path is recorded only after it passes both filters, so a file rejected now can
                // still be returned after the filters change.
                if (bExt && bPrefix && _setHanded.Add(sFile))
                {
                    lstNew.Add(sFile);
                }
            }
            return lstNew.ToArray();
        }
    }
    #endregion
}
