using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Evmeno
{
    /// <summary>
    /// The project's library settings, the asset "LibraryRemocon" in Resources: the local save root
    /// and the project helpers.
    /// </summary>
    public class LibraryRemocon : ScriptableObject
    {
        public const string Str = "LibraryRemocon";

        private static LibraryRemocon instance;

        /// <summary>
        /// Null when the asset is missing; the load is tried again on the next read.
        /// </summary>
        public static LibraryRemocon Instance
        {
            get
            {
                if (instance == null)
                    instance = Resources.Load<LibraryRemocon>(Str);
                return instance;
            }
        }

        public ProjectHelper projectHelper = new ProjectHelper();

        /// <summary>
        /// The folder under the persistent data path that local saves and logs go into.
        /// </summary>
        public string GetLocalSaveRootPath => Path.Combine(Application.persistentDataPath, "카라리");

        [Serializable]
        public class ProjectHelper
        {
            private RuntimeTraceProjectHelper runtimeTrace;

            public RuntimeTraceProjectHelper GetOrCreateRuntimeTrace_Func()
            {
                if (runtimeTrace == null)
                    runtimeTrace = new RuntimeTraceProjectHelper();
                return runtimeTrace;
            }

            /// <summary>
            /// Reads the runtime trace settings from the asset RuntimeTraceConfig in Resources; without
            /// it the trace stays off. Traces go under the persistent data path.
            /// </summary>
            public class RuntimeTraceProjectHelper
            {
                private static readonly char[] GroupSeparatorArr = { ',', ';', '\n' };

                public RuntimeTraceConfigData GetRuntimeTraceConfigData_Func(bool _isAutoGeneratePathAsset)
                {
                    RuntimeTraceConfig_C config = Resources.Load<RuntimeTraceConfig_C>(RuntimeTraceCore.DefaultRuntimeTraceConfigAssetName);
                    if (config == null)
                        config = ScriptableObject.CreateInstance<RuntimeTraceConfig_C>();

                    TryGetResolvedRootPath_Func(out string rootRelativePath, out string rootAbsolutePath, _isAutoGeneratePathAsset);

                    return new RuntimeTraceConfigData
                    {
                        isEnabled = config.isEnabled,
                        isDefaultConsoleMirrorEnabled = config.isDefaultConsoleMirrorEnabled,
                        snapshotIntervalSeconds = config.snapshotIntervalSeconds,
                        includedGroupText = config.includedGroupText,
                        excludedGroupText = config.excludedGroupText,
                        includedGroupArr = SplitGroupText_Func(config.includedGroupText),
                        excludedGroupArr = SplitGroupText_Func(config.excludedGroupText),
                        groupLabelIdArr = config.groupLabelList.Select(_item => _item.groupId).ToArray(),
                        rootRelativePath = rootRelativePath,
                        rootAbsolutePath = rootAbsolutePath,
                    };
                }

                public bool TryGetResolvedRootPath_Func(out string _rootRelativePath, out string _rootAbsolutePath, bool _isAutoGeneratePathAsset)
                {
                    _rootRelativePath = RuntimeTraceCore.DefaultRootRelativePath;
                    _rootAbsolutePath = Path.Combine(Application.persistentDataPath, _rootRelativePath);
                    return true;
                }

                /// <summary>
                /// Settings are read afresh on each call, so there is nothing to refresh.
                /// </summary>
                public void NotifyRuntimeTraceStatusChanged_Func() { }

                private static string[] SplitGroupText_Func(string _groupText) =>
                    (_groupText ?? string.Empty).Split(GroupSeparatorArr, StringSplitOptions.RemoveEmptyEntries).Select(_group => _group.Trim()).ToArray();
            }
        }
    }
}
