// Stand-in for Unity's LogOption (whether a console message carries a stack trace).
namespace UnityEngine
{
    public enum LogOption
    {
        None = 0,
        NoStacktrace = 1,
    }
}
