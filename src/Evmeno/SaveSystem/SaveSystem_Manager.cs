using System.IO;
using Evmeno.FrameWork;
using Newtonsoft.Json;
using UnityEngine;

namespace Evmeno.SaveSystem
{
    /// <summary>
    /// Keeps the user data as a JSON file under Application.persistentDataPath, while the define table's
    /// isSaveActivate is on.
    /// </summary>
    public abstract class SaveSystem_Manager : Manager_C
    {
        public const string FileName = "UserData.json";

        public static SaveSystem_Manager Instance;

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        public string GetFilePath => Path.Combine(Application.persistentDataPath, FileName);

        /// <summary>
        /// On while no define table is loaded.
        /// </summary>
        private bool IsSaveActivate => FrameWork.DataBase_Manager.Instance == null || FrameWork.DataBase_Manager.Instance.GetDefine_C == null || FrameWork.DataBase_Manager.Instance.GetDefine_C.isSaveActivate;

        public override void Init_Func(int _layer)
        {
            if (_layer == 0)
                Instance = this;
        }

        /// <summary>
        /// Fills the given fresh data from the save file when there is one, and returns it.
        /// </summary>
        public T Load_Func<T>(T _userData) where T : UserData_C
        {
            if (IsSaveActivate && File.Exists(GetFilePath))
                JsonConvert.PopulateObject(File.ReadAllText(GetFilePath), _userData, jsonSettings);

            return _userData;
        }

        /// <summary>
        /// Writes the current user data; _isForce writes it even while saving is off.
        /// </summary>
        public void Save_Func(bool _isForce)
        {
            if (!_isForce && !IsSaveActivate)
                return;

            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(GetFilePath, JsonConvert.SerializeObject(FrameWork.UserSystem_Manager.Instance.GetUserData, Formatting.Indented));
        }
    }
}
