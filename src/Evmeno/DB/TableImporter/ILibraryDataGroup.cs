/*
 * Try-style lookup of a T by string key, returning whether one was found.
 */
using UnityEngine;

namespace Evmeno.DB.TableImporter
{
    public interface ILibraryDataGroup<T>
    {
        public bool TryGetData_Func(string _key, out T _data);
    }
}
