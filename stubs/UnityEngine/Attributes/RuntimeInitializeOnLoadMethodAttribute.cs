// Stand-in for Unity's RuntimeInitializeOnLoadMethodAttribute (EngineLoop.RunRuntimeInitializeMethods runs such static methods).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; private set; }

        /// <summary>
        /// The only constructor here; Unity also has one without arguments, which gives
        /// AfterSceneLoad.
        /// </summary>
        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
