/*
 * Storage places a path resolver turns into folders; only Documents.
 */
namespace SyroLio.Core
{
    public enum StorageType
    {
        Documents
    }
}
