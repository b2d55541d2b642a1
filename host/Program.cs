using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using VirtuosoChallenge;

namespace Host
{
    /// <summary>
    /// Does the engine's part: points Resources and the save folder, builds the main scene, drives the
    /// frames, and plays the game through as a player would, printing what the game's classes report.
    /// </summary>
    public static class Program
    {
        private static GameObject sceneRoot;

        public static void Main(string[] _args)
        {
            string saveFolder = _args.Length > 0
                ? Path.GetFullPath(_args[0])
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-host-save");
            Directory.CreateDirectory(saveFolder);

            Resources.RootPath = FindResourcesRoot_Func();
            Application.SetPersistentDataPath(saveFolder);
            Console.WriteLine("save folder: " + saveFolder);

            sceneRoot = SceneBuilder.Build_Func();
            sceneRoot.SetActive(true);
            EngineLoop.RunRuntimeInitializeMethods(typeof(GameSystem_Manager).Assembly);
            EngineLoop.RunFrames(2);
            PrintStartUp_Func();

            Step_Func("Continue");
            Click_Func("UI_MainCanvs_Manager/UI_Title/Btn_Continue");
            RunUntil_Func(() => IngameSystem_Manager.Instance.GetCurrentStageClass != null && LoadingSystem_Manager.Instance.IsTransitioning_Func() == false, 10f);
            PrintStage_Func();

            Step_Func("drag the prop onto the character");
            DragPropOntoCharacter_Func();
            RunUntil_Func(() => UI_Ingame_Manager.Instance.IsActivate && GetCommonBtn_Func(2).IsActivate, 5f);
            PrintClear_Func();

            Step_Func("Next");
            Click_Func("UI_MainCanvs_Manager/UI_Ingame/Btn_Next");
            int nextStageID = IngameSystem_Manager.Instance.GetCurrentStageID + 1;
            RunUntil_Func(() => IngameSystem_Manager.Instance.GetCurrentStageClass != null && IngameSystem_Manager.Instance.GetCurrentStageID == nextStageID && LoadingSystem_Manager.Instance.IsTransitioning_Func() == false, 10f);
            PrintStage_Func();

            Step_Func("back key");
            PressBackKey_Func();
            RunUntil_Func(() => UI_IngamePausePopup_Manager.Instance.IsActivate, 3f);
            Console.WriteLine("  pause popup open: " + UI_IngamePausePopup_Manager.Instance.IsActivate);

            Step_Func("Exit to title");
            Click_Func("UI_MainCanvs_Manager/UI_IngamePausePopup/Btn_Exit");
            RunUntil_Func(() => GetTitleUi_Func().IsActivate && LoadingSystem_Manager.Instance.IsTransitioning_Func() == false, 10f);
            PrintTitle_Func();

            Step_Func("Stage select");
            Click_Func("UI_MainCanvs_Manager/UI_Title/Btn_StageSelect");
            RunUntil_Func(() => UI_StageSelect_Manager.Instance.IsActivate, 5f);
            PrintStageSelect_Func();

            Step_Func("enter stage 2 from its tile");
            EventSystem.Click(FindTile_Func(1));
            RunUntil_Func(() => IngameSystem_Manager.Instance.GetCurrentStageClass != null && IngameSystem_Manager.Instance.GetCurrentStageID == 1 && LoadingSystem_Manager.Instance.IsTransitioning_Func() == false, 10f);
            PrintStage_Func();

            Step_Func("quit (back key, Exit to title, Exit)");
            PressBackKey_Func();
            RunUntil_Func(() => UI_IngamePausePopup_Manager.Instance.IsActivate, 3f);
            Click_Func("UI_MainCanvs_Manager/UI_IngamePausePopup/Btn_Exit");
            RunUntil_Func(() => GetTitleUi_Func().IsActivate && LoadingSystem_Manager.Instance.IsTransitioning_Func() == false, 10f);
            Click_Func("UI_MainCanvs_Manager/UI_Title/Btn_Exit");
            RunUntil_Func(() => EngineLoop.QuitRequested, 3f);
            Console.WriteLine("  quit requested: " + EngineLoop.QuitRequested);
        }

        /// <summary>
        /// data/Resources of the repository: the first folder up from the program that holds it.
        /// </summary>
        private static string FindResourcesRoot_Func()
        {
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "data", "Resources");
                if (Directory.Exists(path)) return path;
            }

            throw new DirectoryNotFoundException("data/Resources not found above " + AppContext.BaseDirectory);
        }

        #region Play

        private static void DragPropOntoCharacter_Func()
        {
            Transform stageTrf = IngameSystem_Manager.Instance.GetCurrentStageClass.transform;
            GameObject propObj = stageTrf.Find("Prop").gameObject;
            Vector3 from = propObj.transform.position;
            Vector3 to = stageTrf.Find("Character").position;
            Console.WriteLine("  prop at " + from + ", character at " + to);

            EventSystem.PointerDown(propObj, ToScreen_Func(from));
            EngineLoop.Step();
            const int moveNum = 10;
            for (int i = 1; i <= moveNum; i++)
            {
                EventSystem.PointerMove(propObj, ToScreen_Func(Vector3.Lerp(from, to, (float)i / moveNum)));
                EngineLoop.RunFrames(3);
            }
            EngineLoop.RunFrames(20);
            Console.WriteLine("  prop dragged to " + propObj.transform.position);

            EventSystem.PointerUp(propObj, ToScreen_Func(to));
            EngineLoop.Step();
        }

        public static void PressBackKey_Func()
        {
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.Step();
        }

        private static void Click_Func(string _path)
        {
            EventSystem.Click(Find_Func(_path));
        }

        private static Vector2 ToScreen_Func(Vector3 _worldPos) => Camera.main.WorldToScreenPoint(_worldPos);

        /// <summary>
        /// Runs frames until the condition holds; stops the play-through when it does not in time.
        /// </summary>
        private static void RunUntil_Func(Func<bool> _condition, float _maxSec)
        {
            for (float sec = 0f; _condition() == false; sec += Time.deltaTime)
            {
                if (_maxSec < sec) throw new TimeoutException("the game did not get there in " + _maxSec + " s");
                EngineLoop.Step();
            }
        }

        #endregion

        #region Print

        private static void Step_Func(string _step) => Console.WriteLine("> " + _step);

        private static void PrintStartUp_Func()
        {
            Console.WriteLine("start-up");
            PrintInstance_Func("DataBase_Manager", Evmeno.FrameWork.DataBase_Manager.Instance);
            PrintInstance_Func("SaveSystem_Manager", Evmeno.SaveSystem.SaveSystem_Manager.Instance);
            PrintInstance_Func("UserSystem_Manager", UserSystem_Manager.Instance);
            PrintInstance_Func("LocalizeSystem_Manager", LocalizeSystem_Manager.Instance);
            PrintInstance_Func("SoundSystem_Manager", SoundSystem_Manager.Instance);
            PrintInstance_Func("PoolingSystem_Manager", PoolingSystem_Manager.Instance);
            PrintInstance_Func("CameraSystem_Manager", CameraSystem_Manager.Instance);
            PrintInstance_Func("BackKey_Manager", BackKey_Manager.Instance);
            PrintInstance_Func("InputSystem_Manager", InputSystem_Manager.Instance);
            PrintInstance_Func("CurveSystem_Manager", CurveSystem_Manager.Instance);
            PrintInstance_Func("EventLog_Manager", EventLog_Manager.Instance);
            PrintInstance_Func("LoadingSystem_Manager", LoadingSystem_Manager.Instance);
            PrintInstance_Func("StageEntering_Manager", StageEntering_Manager.Instance);
            PrintInstance_Func("IngameSystem_Manager", IngameSystem_Manager.Instance);
            PrintInstance_Func("DialogueSystem_Manager", DialogueSystem_Manager.Instance);
            PrintInstance_Func("UI_Toast_Manager", UI_Toast_Manager.Instance);
            PrintInstance_Func("UI_MainCanvs_Manager", UI_MainCanvs_Manager.Instance);
            PrintInstance_Func("UI_StageSelect_Manager", UI_StageSelect_Manager.Instance);
            PrintInstance_Func("UI_Ingame_Manager", UI_Ingame_Manager.Instance);
            PrintInstance_Func("UI_IngamePausePopup_Manager", UI_IngamePausePopup_Manager.Instance);
            PrintInstance_Func("UI_Option_Manager", UI_Option_Manager.Instance);
            PrintInstance_Func("TitleSystem_Manager", TitleSystem_Manager.Instance);
            PrintInstance_Func("GameSystem_Manager", GameSystem_Manager.Instance);
            PrintTitle_Func();
            Console.WriteLine("  saved progress: current stage " + (UserSystem_Manager.Instance.stage.GetCurrentStageID + 1)
                + ", last unlocked stage " + UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
        }

        private static void PrintInstance_Func(string _name, object _instance)
        {
            Console.WriteLine("  " + _name + (_instance != null ? " initialised" : " MISSING"));
        }

        private static void PrintTitle_Func()
        {
            AudioSource bgm = SoundSystem_Manager.Instance.GetComponent<AudioSource>();
            Console.WriteLine("  title up: " + (TitleSystem_Manager.Instance.gameObject.activeSelf && GetTitleUi_Func().IsActivate)
                + ", BGM " + (bgm.clip != null ? bgm.clip.name : "none") + (bgm.isPlaying ? " playing" : " stopped"));
        }

        private static void PrintStage_Func()
        {
            IngameSystem_Manager ingame = IngameSystem_Manager.Instance;
            AudioSource bgm = SoundSystem_Manager.Instance.GetComponent<AudioSource>();
            Console.WriteLine("  banner: \"" + Find_Func("LoadingSystem_Manager/StageEntering/StageNum").GetComponent<TextMeshPro>().text
                + "\" / \"" + Find_Func("LoadingSystem_Manager/StageEntering/StageName").GetComponent<TextMeshPro>().text + "\"");
            Console.WriteLine("  stage " + (ingame.GetCurrentStageID + 1) + " started: " + ingame.GetCurrentStageClass.name
                + ", BGM " + (bgm.clip != null ? bgm.clip.name : "none")
                + ", title up: " + TitleSystem_Manager.Instance.gameObject.activeSelf);
        }

        private static void PrintClear_Func()
        {
            Console.WriteLine("  stage clear: " + IngameSystem_Manager.Instance.GetIsCurrentStageEndLogged);
            Console.WriteLine("  progress: current stage " + (UserSystem_Manager.Instance.stage.GetCurrentStageID + 1)
                + ", last unlocked stage " + UserSystem_Manager.Instance.stage.GetLastUnlockStageID);
            foreach (string file in Directory.GetFiles(Application.persistentDataPath))
            {
                Console.WriteLine("  saved: " + Path.GetFileName(file) + " (" + new FileInfo(file).Length + " bytes)");
            }
            for (int i = 0; i < 3; i++)
            {
                UI_CommonBtn_Script btn = GetCommonBtn_Func(i);
                Console.WriteLine("  button " + btn.name + ": " + (btn.IsActivate ? "shown" : "hidden"));
            }
        }

        private static void PrintStageSelect_Func()
        {
            foreach (UI_StageGroupElem_Script tile in Find_Func("UI_MainCanvs_Manager/UI_StageSelect/Content").GetComponentsInChildren<UI_StageGroupElem_Script>())
            {
                Console.WriteLine("  tile " + tile.GetMainElem.transform.Find("StageNum").GetComponent<TextMeshProUGUI>().text
                    + ": " + UserSystem_Manager.Instance.stage.GetStageStateById_Func(tile.GetStageID));
            }
        }

        #endregion

        #region Scene lookups

        /// <summary>
        /// A scene object by its path under the scene root, shown or hidden.
        /// </summary>
        private static GameObject Find_Func(string _path) => sceneRoot.transform.Find(_path).gameObject;

        private static UI_Title_Script GetTitleUi_Func() => Find_Func("UI_MainCanvs_Manager/UI_Title").GetComponent<UI_Title_Script>();

        private static UI_CommonBtn_Script GetCommonBtn_Func(int _index)
        {
            string[] nameArr = { "Btn_StageSelect", "Btn_MemoryGem", "Btn_Next" };
            return Find_Func("UI_MainCanvs_Manager/UI_Ingame/" + nameArr[_index]).GetComponent<UI_CommonBtn_Script>();
        }

        private static GameObject FindTile_Func(int _stageID)
        {
            foreach (UI_StageGroupElem_Script tile in Find_Func("UI_MainCanvs_Manager/UI_StageSelect/Content").GetComponentsInChildren<UI_StageGroupElem_Script>())
            {
                if (tile.GetStageID == _stageID) return tile.GetMainElem.gameObject;
            }

            throw new InvalidOperationException("no tile for stage " + (_stageID + 1));
        }

        #endregion
    }
}
