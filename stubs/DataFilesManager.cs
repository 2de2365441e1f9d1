// Stand-in for the host frame application's files manager: a data folder that may be a .zip file,
// whose entries are extracted into the user's isolated storage to be read.
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Reflection;

namespace FilesManager
{
    public class DataFilesManager
    {
        private readonly string dataFolder;

        public DataFilesManager(string dataFolder)
        {
            this.dataFolder = dataFolder;
        }

        public bool DataFolderZipped
        {
            get { return dataFolder.EndsWith(".zip") && File.Exists(dataFolder); }
        }

        /// <summary>
        /// path is the zip file's path followed by the entry's path. Returns { full path of the
        /// extracted copy, its name in isolated storage }; a missing entry extracts nothing.
        /// </summary>
        public string[] ExtractFileToIsoLatedStorage(string path)
        {
            string entryName = path.Substring(dataFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
            string name = Path.GetFileName(entryName);
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            using (ZipArchive zip = ZipFile.OpenRead(dataFolder))
            {
                ZipArchiveEntry entry = zip.GetEntry(entryName);
                if (entry != null)
                {
                    using (Stream source = entry.Open())
                    using (IsolatedStorageFileStream target = new IsolatedStorageFileStream(name, FileMode.Create, store))
                    {
                        source.CopyTo(target);
                    }
                }
                // The store's folder is not public; Mono keeps it in the internal Root property.
                string root = (string)typeof(IsolatedStorageFile).GetProperty("Root", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(store);
                return new string[] { Path.Combine(root, name), name };
            }
        }

        public void DeleteIsolatedStorageFile(string name)
        {
            using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForAssembly())
            {
                if (store.FileExists(name))
                {
                    store.DeleteFile(name);
                }
            }
        }
    }
}
