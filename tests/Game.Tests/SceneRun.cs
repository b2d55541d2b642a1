using System.IO;
using System.Runtime.CompilerServices;
using EventDriven;
using Host;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Game.Tests
{
    /// <summary>
    /// A new engine run for a test: Resources at the repository's data/Resources, saves of its own,
    /// and the program's scene from the host's scene builder.
    /// </summary>
    internal static class SceneRun
    {
        internal static string NewSavePath_Func() => Path.Combine(Path.GetTempPath(), "GameTests_" + System.Guid.NewGuid().ToString("N"));

        internal static void Reset_Func(string _savePath = null)
        {
            EngineLoop.Reset();
            Resources.RootPath = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(GetThisFilePath_Func()), "..", "..", "data", "Resources"));
            Application.SetPersistentDataPath(_savePath ?? NewSavePath_Func());
        }

        /// <summary>
        /// The scene under its inactive root; activating the root starts it.
        /// </summary>
        internal static GameObject Build_Func(string _savePath = null)
        {
            Reset_Func(_savePath);
            return SceneBuilder.Build_Func();
        }

        /// <summary>
        /// The scene started and through its first frame, as the engine starts it.
        /// </summary>
        internal static Transform Start_Func(string _savePath = null)
        {
            GameObject root = Build_Func(_savePath);
            root.SetActive(true);
            EngineLoop.Step();
            return root.transform;
        }

        /// <summary>
        /// From the title, Continue into stage 1 and drag its prop onto its character, as a player clears it.
        /// </summary>
        internal static void PlayStageOneToClear_Func(Transform _root)
        {
            EventSystem.Click(_root.Find("UI_MainCanvs_Manager/UI_Title/Btn_Continue").gameObject);
            EngineLoop.RunSeconds(5f);
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            Drag_Func(stageTrf.Find("Prop").gameObject, stageTrf.Find("Character").position, 1f);
        }

        /// <summary>
        /// Drags the object by the pointer onto the world position, lets it go there and runs on for the given seconds.
        /// </summary>
        internal static void Drag_Func(GameObject _obj, Vector3 _worldPos, float _afterUpSeconds)
        {
            EventSystem.PointerDown(_obj, Camera.main.WorldToScreenPoint(_obj.transform.position));
            EventSystem.PointerMove(_obj, Camera.main.WorldToScreenPoint(_worldPos));
            EngineLoop.RunSeconds(2f);
            EventSystem.PointerUp(_obj, Camera.main.WorldToScreenPoint(_worldPos));
            EngineLoop.RunSeconds(_afterUpSeconds);
        }

        /// <summary>
        /// A new child object at the local position.
        /// </summary>
        internal static GameObject Child_Func(Transform _parent, string _name, Vector3 _localPos)
        {
            GameObject obj = new GameObject(_name);
            obj.transform.SetParent(_parent, false);
            obj.transform.localPosition = _localPos;
            return obj;
        }

        /// <summary>
        /// A plain prop at the world position: a body without gravity and a box collider.
        /// </summary>
        internal static Prop_Script Prop_Func(GameObject _propObj, Vector2 _pos)
        {
            _propObj.transform.position = _pos;
            Rigidbody2D rigid = _propObj.AddComponent<Rigidbody2D>();
            rigid.gravityScale = 0f;
            BoxCollider2D col = _propObj.AddComponent<BoxCollider2D>();
            Prop_Script prop = _propObj.AddComponent<Prop_Script>();
            SceneBuilder.SetField_Func(prop, "rigid", rigid);
            SceneBuilder.SetField_Func(prop, "collision2D", col);
            return prop;
        }

        /// <summary>
        /// A module container for the action type with the given conditions and modules, as the inspector sets it.
        /// </summary>
        internal static ModuleComponentContainer Container_Func(GameObject _obj, ActionType _actionType, IConditionComponent[] _conditionArr, params IModuleComponent[] _moduleArr)
        {
            ModuleComponentContainer container = _obj.AddComponent<ModuleComponentContainer>();
            container.actionType = _actionType;
            SceneBuilder.SetField_Func(container, "conditionArr", _conditionArr);
            SceneBuilder.SetField_Func(container, "moduleArr", _moduleArr);
            return container;
        }

        /// <summary>
        /// A box trigger of the size on the object.
        /// </summary>
        internal static BoxCollider2D Trigger_Func(GameObject _obj, Vector2 _size)
        {
            BoxCollider2D trigger2D = _obj.AddComponent<BoxCollider2D>();
            trigger2D.isTrigger = true;
            trigger2D.size = _size;
            return trigger2D;
        }

        /// <summary>
        /// An animation-play module on the object playing the clip on a new Animation holding it.
        /// </summary>
        internal static ActionModule_AnimationPlay_Script AnimationPlay_Func(GameObject _obj, AnimationClip _clip)
        {
            Animation anim = _obj.AddComponent<Animation>();
            anim.AddClip(_clip, _clip.name);
            ActionModule_AnimationPlay_Script aniPlay = _obj.AddComponent<ActionModule_AnimationPlay_Script>();
            SceneBuilder.SetField_Func(aniPlay, "anim", anim);
            SceneBuilder.SetField_Func(aniPlay, "clip", _clip);
            return aniPlay;
        }

        /// <summary>
        /// What the action prints to the console.
        /// </summary>
        internal static string ConsoleOutput_Func(System.Action _action)
        {
            TextWriter consoleOut = System.Console.Out;
            StringWriter output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                _action();
            }
            finally
            {
                System.Console.SetOut(consoleOut);
            }
            return output.ToString();
        }

        private static string GetThisFilePath_Func([CallerFilePath] string _thisFilePath = "") => _thisFilePath;
    }
}
