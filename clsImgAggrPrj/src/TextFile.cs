/*
 * Lazily yields a file's lines one at a time; the file opens only when enumeration starts and
 * closes when it ends or the enumerator is disposed.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace clsImgAggrPrj
{
    public static class TextFile
    {
        public static IEnumerable<string> ReadLines(string path
                                                    , FileShare fileShare = FileShare.ReadWrite
                           , Encoding encoding = null)
        {
            // FileShare.ReadWrite by default lets other processes keep the file open for writing,
            // and a null encoding falls back to UTF-8.
            using (var fileStream = new FileStream(path, FileMode.Open, FileAccess.Read, fileShare))
            using (var streamReader = new StreamReader(fileStream, encoding ?? Encoding.UTF8))
            {
                string line;
                while ((line = streamReader.ReadLine()) != null)
                {
                    yield return line;//ienumerable<string>
                }
            }
        }
    }
}
