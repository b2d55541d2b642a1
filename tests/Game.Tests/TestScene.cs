using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Builds the main scene's managers in code, with their inspector fields, as the scene file holds them.
    /// </summary>
    public static class TestScene
    {
        /// <summary>
        /// data/Resources of the repository this file lies in.
        /// </summary>
        public static string GetResourcesRootPath_Func() =>
            Path.GetFullPath(Path.Combine(Path.GetDirectoryName(GetThisFilePath_Func()), "..", "..", "data", "Resources"));

        private static string GetThisFilePath_Func([CallerFilePath] string _thisFilePath = "") => _thisFilePath;

        /// <summary>
        /// The scene under an inactive root, so nothing wakes before every field is set; activating the root
        /// starts it as the engine starts a loaded scene.
        /// </summary>
        public static GameObject Build_Func()
        {
            GameObject root = new GameObject("MainScene");
            root.SetActive(false);

            DataBase_Manager dataBase = DataBase_Manager.Instance;
            SaveSystem_Manager saveSystem = Add_Func<SaveSystem_Manager>(root);
            UserSystem_Manager userSystem = Add_Func<UserSystem_Manager>(root);
            LocalizeSystem_Manager localizeSystem = Add_Func<LocalizeSystem_Manager>(root);

            SoundSystem_Manager soundSystem = Add_Func<SoundSystem_Manager>(root);
            SetSoundSources_Func(soundSystem);

            PoolingSystem_Manager poolingSystem = Add_Func<PoolingSystem_Manager>(root);

            CameraSystem_Manager cameraSystem = Add_Func<CameraSystem_Manager>(root);
            Camera camera = cameraSystem.gameObject.AddComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = 5f;
            cameraSystem.transform.position = new Vector3(0f, 0f, -10f);
            SetField_Func(cameraSystem, "mainCamera", camera);

            BackKey_Manager backKey = Add_Func<BackKey_Manager>(root);
            InputSystem_Manager inputSystem = Add_Func<InputSystem_Manager>(root);

            TitleSystem_Manager titleSystem = Add_Func<TitleSystem_Manager>(root);
            UI_Title_Script uiTitle = Add_Func<UI_Title_Script>(titleSystem.gameObject);
            SetField_Func(uiTitle, "titleClass", titleSystem);
            SetField_Func(uiTitle, "btnAnimArr", new Animation[0]);
            SetField_Func(titleSystem, "titleCharArr", new TitleChar_Script[0]);
            SetField_Func(titleSystem, "uiTitleClass", uiTitle);

            GameSystem_Manager gameSystem = Add_Func<GameSystem_Manager>(root);
            SetField_Func(gameSystem, "titleSystem", titleSystem);
            SetField_Func(gameSystem, "timeSystemManager", Add_Func<Evmeno.TimeSystem.UnbiasedTime_Manager>(root));
            SetField_Func(gameSystem, "initializeDataArr", new[]
            {
                InitializeData_Func(dataBase),
                InitializeData_Func(saveSystem),
                InitializeData_Func(userSystem),
                InitializeData_Func(localizeSystem),
                InitializeData_Func(soundSystem),
                InitializeData_Func(poolingSystem),
                InitializeData_Func(cameraSystem),
                InitializeData_Func(backKey),
                InitializeData_Func(inputSystem),
            });

            return root;
        }

        public static GameSystem_Manager.InitializeData InitializeData_Func(GameSystem_Manager.IInitializer _initializer)
        {
            GameSystem_Manager.InitializeData initializeData = new GameSystem_Manager.InitializeData();
            SetField_Func(initializeData, "initializer", _initializer);
            return initializeData;
        }

        private static void SetSoundSources_Func(SoundSystem_Manager _soundSystem)
        {
            SetField_Func(_soundSystem, "bgmAudioSource", _soundSystem.gameObject.AddComponent<AudioSource>());

            GameObject sfxObj = new GameObject("Sfx");
            sfxObj.transform.SetParent(_soundSystem.transform);
            Evmeno.FrameWork.SoundSystem_Sfx_Script sfxScript = sfxObj.AddComponent<Evmeno.FrameWork.SoundSystem_Sfx_Script>();
            SetField_Func(sfxScript, "audioSource", sfxObj.AddComponent<AudioSource>());
            SetField_Func(_soundSystem, "sfxScript", sfxScript);
        }

        private static T Add_Func<T>(GameObject _parent) where T : Component
        {
            GameObject obj = new GameObject(typeof(T).Name);
            obj.transform.SetParent(_parent.transform);
            return obj.AddComponent<T>();
        }

        /// <summary>
        /// Sets an inspector field, declared on the type or any base type.
        /// </summary>
        public static void SetField_Func(object _target, string _fieldName, object _value)
        {
            for (System.Type type = _target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(_fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(_target, _value);
                    return;
                }
            }

            throw new System.MissingFieldException(_target.GetType().Name, _fieldName);
        }
    }
}
