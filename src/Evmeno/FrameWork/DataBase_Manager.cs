using Evmeno.Dialogue;
using Evmeno.SDK.Purchase;
using Sirenix.OdinInspector;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// The project's tables as one asset, loaded from Resources at Str; the framework tables lie under
    /// dataGroupSobjPath.
    /// </summary>
    public abstract class DataBase_Manager : SerializedScriptableObject, GameSystem_Manager.IInitializer
    {
        public const string Str = "DataBase_Manager";
        public const string dataGroupSobjPath = "DataGroup/";

        private static DataBase_Manager instance;

        /// <summary>
        /// The asset at Str, as the project's own Instance loads it; Init_Func sets it to the scene's asset.
        /// </summary>
        public static DataBase_Manager Instance
        {
            get
            {
                if (instance == null)
                    instance = AssetLoad_C.Load_Func<DataBase_Manager>(Str, AssetLoad_C.LoadType.None);
                return instance;
            }
        }

        private Define_C define;
        private Ui_C ui;

        public abstract IDB_Localize GetLocalize_C { get; }
        public abstract IDB_Dialogue GetDialogue_C { get; }
        public abstract IDB_Inapp GetInapp_C { get; }
        protected abstract Debug_C.PrintLogType GetPrintLogType { get; }

        public Define_C GetDefine_C
        {
            get
            {
                if (define == null)
                    define = AssetLoad_C.Load_Func<Define_C>(dataGroupSobjPath + Define_C.Str, AssetLoad_C.LoadType.Resources);
                return define;
            }
        }

        public Ui_C GetUi_C
        {
            get
            {
                if (ui == null)
                    ui = AssetLoad_C.Load_Func<Ui_C>(dataGroupSobjPath + Ui_C.Str, AssetLoad_C.LoadType.Resources);
                return ui;
            }
        }

        public virtual void Init_Func(int _layer)
        {
            if (_layer == 0)
            {
                instance = this;
                Init_Project_Func();
            }
        }

        protected virtual void Init_Project_Func() { }
    }
}
