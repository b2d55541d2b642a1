/*
 * Wraps Unity's Resources.Load to load an asset of type T by path.
 */
namespace Evmeno {
    public static class Resources_C {
        public static T Load<T>(string _path) where T : UnityEngine.Object {
            return UnityEngine.Resources.Load<T>(_path);
        }
    }
}
