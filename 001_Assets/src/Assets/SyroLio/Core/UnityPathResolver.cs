/*
 * Maps a StorageType to a folder on the device: Documents gives Application.persistentDataPath,
 * and any other value throws ArgumentOutOfRangeException.
 */
using System;
using SyroLio.Data;
using UnityEngine;

namespace SyroLio.Core
{
    public sealed class UnityPathResolver : IPathResolver<StorageType>
    {
        public string GetPath(StorageType storage)
        {
            switch (storage)
            {
                case StorageType.Documents:
                    return Application.persistentDataPath;
                default:
                    throw new ArgumentOutOfRangeException("storage", storage, null);
            }
        }
    }
}
