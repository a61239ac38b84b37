/*
 * Clears a directory's contents on disk and sets or clears FileAttributes flags on one file or on
 * every file in a directory. The directory-wide methods first check the path with
 * CheckDirectoryPath. They then wrap the single-file overload in an Action and pass it to
 * CallActionInDirectory, which handles a directory's own files before its subdirectories.
 * Attribute changes read the file's current flags and write back the combined value, so flags not
 * named in the call are kept.
 */
using System;
using System.IO;
using UnityEngine;
namespace Sellaren
{
    /// <summary>
    /// Provides functionality for files. 
    /// </summary>
    public class FileUtils
    {
        /// <summary>
        /// Deletes all files and subdirectories in a given directory.
        /// </summary>
        /// <param name="directoryPath">Directory to delete the contents of.</param>
        public static void DeleteAllInDirectory(string directoryPath)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);

            // Files are deleted before subdirectories, and the directory itself is left in place,
            // now empty.
            FileInfo[] files = directoryInfo.GetFiles();
            for(int i= 0; i < files.Length; i++)
            {
                files[i].Delete();
            }

            DirectoryInfo[] directories = directoryInfo.GetDirectories();
            for(int i = 0; i < directories.Length; i++)
            {
                // Passing true deletes each subdirectory together with everything inside it.
                directories[i].Delete(true);
            }
        }

        public static void AddFileAttribute(string filePath, FileAttributes attribute, out bool wasAdded)
        {
            var fileAttributes = File.GetAttributes(filePath);
            // Returns early only when every bit of attribute is already set. With ReadOnly|Hidden
            // requested and only ReadOnly present, the test fails, so both flags are ORed in and
            // wasAdded is true.
            if((fileAttributes & attribute) == attribute)
            {
                wasAdded = false;
                return;
            }

            File.SetAttributes(filePath, fileAttributes | attribute);
            wasAdded = true;
        }

        public static void AddFileAttribute(string filePath, FileAttributes attribute)
        {
            // Just forwarding
            AddFileAttribute(filePath, attribute, out bool wasAdded);
        }

        public static void AddFilesAttributeInDirectory(string directoryPath, FileAttributes attribute, bool recursive = false)
        {
            if (!CheckDirectoryPath(directoryPath, "AddFilesAttributeInDirectory"))
                return;

            Action<string> addAttribute = (filePath) => AddFileAttribute(filePath, attribute);
            CallActionInDirectory(directoryPath, addAttribute, recursive);
        }

        public static void RemoveFileAttribute(string filePath, FileAttributes attribute, out bool wasRemoved)
        {
            var fileAttributes = File.GetAttributes(filePath);

            // Removes nothing unless every requested flag is present. With ReadOnly|Hidden
            // requested and only Hidden set, the file is untouched and wasRemoved is false.
            if((fileAttributes & attribute) != attribute)
            {
                // The attribute was not added.
                wasRemoved = false;
                return;
            }

            fileAttributes = RemoveAttributes(fileAttributes, attribute);
            File.SetAttributes(filePath, fileAttributes);
            wasRemoved = true;
        }

        public static void RemoveFileAttribute(string filePath, FileAttributes attribute)
        {
            // Just forwarding
            RemoveFileAttribute(filePath, attribute, out bool wasRemoved);
        }

        public static void RemoveFilesAttributeInDirectory(string directoryPath, FileAttributes attribute, bool recursive = false)
        {
            if (!CheckDirectoryPath(directoryPath, "RemoveFilesAttributeInDirectory"))
                return;
            
            Action<string> removeAttribute = (filePath) => RemoveFileAttribute(filePath, attribute);
            CallActionInDirectory(directoryPath, removeAttribute, recursive);
        }

        public static string GetDirectoryFromPath(string path)
        {
            // For a path without a trailing separator, such as a/b, this gives the full path of a,
            // even if b is itself a directory.
            return new FileInfo(path).Directory.FullName;
        }

        public static bool IsDirectory(string path)
        {
            // Works for files and directories alike, and throws if nothing exists at the path.
            FileAttributes fileAttributes = File.GetAttributes(path);
            return (fileAttributes & FileAttributes.Directory) == FileAttributes.Directory;
        }

        private static FileAttributes RemoveAttributes(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears only the given bits. For example, ReadOnly|Archive with ReadOnly removed
            // leaves Archive.
            return attributes & ~attributesToRemove;
        }

        private static void CallActionInDirectory(string directoryPath, Action<string> actionOnFile, bool recursive)
        {
            var files = Directory.GetFiles(directoryPath);
            for (int i = 0; i < files.Length; i++)
            {
                actionOnFile(files[i]);
            }

            // Without recursive, only the files directly inside directoryPath are visited.
            if (!recursive)
                return;

            var directories = Directory.GetDirectories(directoryPath);
            for (int i = 0; i < directories.Length; i++)
            {
                // Each subdirectory's files are handled before its own subdirectories, so the walk
                // is depth-first.
                CallActionInDirectory(directories[i], actionOnFile, recursive: true);
            }
        }

        private static bool CheckDirectoryPath(string directoryPath, string operationName)
        {
            // The check runs only in debug builds. In other builds this always returns true and
            // the path goes straight to CallActionInDirectory.
            if (Debug.isDebugBuild && !FileUtils.IsDirectory(directoryPath))
            {
                Debug.LogError($"{directoryPath} should be a directory. {operationName} aborted.");
                return false;
            }
            return true;
        }
    }
}
