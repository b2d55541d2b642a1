using System;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Evmeno.FrameWork
{
    /// <summary>
    /// Starts the scene: every listed initializer runs through the init layers in order, then Init_Func.
    /// </summary>
    public class GameSystem_Manager : SerializedMonoBehaviour
    {
        /// <summary>
        /// Layer 0 publishes the Instance singletons and builds lists; layers 1 and 2 use them.
        /// </summary>
        public const int InitLayerNum = 3;

        public interface IInitializer
        {
            void Init_Func(int _layer);
        }

        /// <summary>
        /// One entry of the scene's initialize list.
        /// </summary>
        [Serializable]
        public class InitializeData
        {
            [SerializeField] private IInitializer initializer;

            public IInitializer GetInitializer => initializer;
        }

        [SerializeField] private TimeSystem_Manager timeSystemManager;
        [SerializeField] private InitializeData[] initializeDataArr = new InitializeData[0];

        /// <summary>
        /// The clock starts first, then every initializer finishes one layer before any of them starts the next.
        /// </summary>
        protected virtual void Awake()
        {
            timeSystemManager.Init_Func(timeSystemManager);

            for (int layer = 0; layer < InitLayerNum; layer++)
            {
                Initialize_Func(initializeDataArr, layer);
            }

            Init_Func();
        }

        public static void Initialize_Func(InitializeData[] _initializeDataArr, int _layer)
        {
            foreach (InitializeData initializeData in _initializeDataArr)
            {
                initializeData.GetInitializer.Init_Func(_layer);
            }
        }

        public virtual void Init_Func() { }
    }
}
