/*
 * Keeps whole files in memory, keyed by lowercased file name, so repeated requests reuse one
 * buffer instead of reading the disk again. GetMemoryStream wraps a cached buffer in a read-only
 * stream. Clear empties the cache and sets everCleared.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CANcreate {

    class FileCache : IComparable<FileCache> {
        public string fileName;
        public byte[] buffer;

        static List<FileCache> cacheList = new List<FileCache>();
        public static bool everCleared = false;

        public int CompareTo(FileCache target) {
            return fileName.CompareTo(target.fileName);
        }

        public uint CalculateCRC() {
            return CAN.CalculateCRC(buffer, buffer.Length);
        }

        public static MemoryStream GetMemoryStream(string fileName) {
            FileCache cacheItem = GetFileCache(fileName);
            // The stream is not writable, so callers cannot change the cached bytes that later
            // lookups return.
            return new MemoryStream(cacheItem.buffer, false);
        }

        public static FileCache GetFileCache(string fileName) {
            FileCache cacheItem = new FileCache();
            cacheItem.fileName = fileName.ToLowerInvariant();
            // The search only works because every insert keeps cacheList sorted by fileName. On a
            // miss it returns the complement of the insertion point. For example, -3 means the new
            // item goes in at index 2.
            int index = cacheList.BinarySearch(cacheItem);
            if (index >= 0) {
                return cacheList[index];
            }
            FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read);
            int length = (int)file.Length;
            cacheItem.buffer = new byte[length];
            file.Read(cacheItem.buffer, 0, length);
            file.Close();

            //Add file to cache
            cacheList.Insert(~index, cacheItem);
            return cacheItem;
        }

        public static void Clear() {
            cacheList.Clear();
            everCleared = true;
        }
    }
}
