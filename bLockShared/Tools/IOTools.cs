namespace bLockShared.Tools
{
    public static class IOTools
    {
        /// <summary>
        /// Deletes the folder with all it holds; a folder that does not exist is left as it is.
        /// </summary>
        public static void DeleteFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
