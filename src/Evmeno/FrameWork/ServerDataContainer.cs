/*
 * Maintains a two-way lookup between string data keys and integer server IDs, built once from a
 * server data group. The generic subclass turns a server ID into a key and then passes it to its
 * own key-based lookup for the typed data.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Evmeno.FrameWork
{
    public class ServerDataContainer
    {
        [SerializeField] protected Dictionary<string, int> keyToServerIdDic;
        [SerializeField] protected Dictionary<int, string> serverIdToKeyDic;
        
        /// <summary>
        /// Replaces both maps. Dictionary.Add throws on a repeated key or server ID, so each must
        /// be unique within the group.
        /// </summary>
        public void Init_Func(IServerDataGroup _iServerDataGroup)
        {
            keyToServerIdDic = new Dictionary<string, int>();
            serverIdToKeyDic = new Dictionary<int, string>();

            for (int i = 0; i < _iServerDataGroup.GetDataNum; i++)
            {
                _iServerDataGroup.GetServerData_Func(i, out IServerData serverData);
                keyToServerIdDic.Add(serverData.GetDataKey, serverData.GetServerID);
                serverIdToKeyDic.Add(serverData.GetServerID, serverData.GetDataKey);
            }
        }
        
        /// <summary>
        /// Init_Func must run first, because both maps stay null until then.
        /// </summary>
        public bool TryGetServerID_Func(string _key, out int _serverID)
        {
            return keyToServerIdDic.TryGetValue(_key, out _serverID);
        }

        public bool TryGetKey_Func(int _serverID, out string _key)
        {
            return serverIdToKeyDic.TryGetValue(_serverID, out _key);
        }
    }

    [System.Serializable]
    public abstract class ServerDataContainer<T> : ServerDataContainer where T : Evmeno.DB.TableImporter.Data_C
    {  
        public abstract bool TryGetData_Func(string _key, out T _data);

        public bool TryGetData_Func(int _serverID, out T _data)
        {
            string key = Evmeno_Library.GetValue_Func(serverIdToKeyDic, _serverID);
            return TryGetData_Func(key, out _data);
        }
    }
}
