// Stand-in for Unity's Scene (the one scene the host builds).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        internal int m_BuildIndex;

        public string name => m_Name;
        public int buildIndex => m_BuildIndex;
        public bool isLoaded => true;
        public bool IsValid() => true;

        public override bool Equals(object other) => other is Scene s && s.m_Name == m_Name && s.m_BuildIndex == m_BuildIndex;
        public override int GetHashCode() => (m_Name ?? "").GetHashCode() ^ m_BuildIndex;
        public static bool operator ==(Scene a, Scene b) => a.Equals(b);
        public static bool operator !=(Scene a, Scene b) => !a.Equals(b);
    }
}
