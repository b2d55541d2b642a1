// Stand-in for Unity's ISerializationCallbackReceiver (called around Instantiate, Resources.Load and JsonUtility).
namespace UnityEngine
{
    public interface ISerializationCallbackReceiver
    {
        void OnBeforeSerialize();
        void OnAfterDeserialize();
    }
}
