using System.IO;
using SyroLio.Core;
using SyroLio.Data.Serialization;

namespace SyroLio.Data
{
    public interface IPathResolver<TStorage>
    {
        string GetPath(TStorage storage);
    }

    // A settings object kept in a file of the app's storage: TPolicy (de)serializes it, TResolver gives the folder of a storage.
    public abstract class Config<T, TPolicy, TResolver, TStorage> : Observable
        where T : class
        where TPolicy : ISerializationPolicy, new()
        where TResolver : IPathResolver<TStorage>, new()
    {
        // name: the file the object is saved under (the game gives it again to Save and Load)
        protected Config(string name)
        {
        }

        public static string GetPath(TStorage storage)
        {
            return new TResolver().GetPath(storage);
        }

        public static string GetNameWithExtension(string name)
        {
            return name + new TPolicy().Extension;
        }

        public static string GetFilePath(TStorage storage, string name)
        {
            return Path.Combine(GetPath(storage), GetNameWithExtension(name));
        }

        public static void Save(T obj, TStorage storage, string name)
        {
            var path = GetFilePath(storage, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, new TPolicy().Serialize(obj));
        }

        // The saved object, or null when nothing was saved under that name.
        public static T Load(TStorage storage, string name)
        {
            var path = GetFilePath(storage, name);
            if (!File.Exists(path))
            {
                return null;
            }

            return (T)new TPolicy().Deserialize(File.ReadAllText(path), typeof(T));
        }
    }
}
