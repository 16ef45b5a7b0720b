// Stand-in for Microsoft.Xna.Framework.Storage (the Xbox 360 storage device), which MonoGame lacks:
// one device, whose containers are folders named by their display name under SaveRoot.
using System;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        // A folder under the user's local application data; a test may point it elsewhere.
        public static string SaveRoot = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "ScaryHouse");

        static readonly StorageDevice device = new StorageDevice();

        /// <summary>
        /// Returns already completed and calls back at once with the one device. XNA's version
        /// shows the Guide's selector and finishes later.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state) => Done(device, callback, state);

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state) =>
            Done(device, callback, state);

        public static StorageDevice EndShowSelector(IAsyncResult result) => (StorageDevice)((CompletedResult)result).Value;

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(SaveRoot, displayName);
            Directory.CreateDirectory(folder);
            return Done(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result) => (StorageContainer)((CompletedResult)result).Value;

        static IAsyncResult Done(object value, AsyncCallback callback, object state)
        {
            var result = new CompletedResult(state, value);
            callback?.Invoke(result);
            return result;
        }
    }

    public class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder) { this.folder = folder; }

        public bool FileExists(string file) => File.Exists(Path.Combine(folder, file));

        public Stream OpenFile(string file, FileMode mode) => File.Open(Path.Combine(folder, file), mode);

        public Stream CreateFile(string file) => File.Create(Path.Combine(folder, file));

        public void DeleteFile(string file) => File.Delete(Path.Combine(folder, file));

        /// <summary>
        /// Empty here; in XNA, disposing a container commits its files.
        /// </summary>
        public void Dispose() { }
    }
}
