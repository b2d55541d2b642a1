// Stand-in for Unity's Scene (the one scene the host builds).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;

        public string name => m_Name;
        public bool IsValid() => true;

        public override bool Equals(object other) => other is Scene s && s.m_Name == m_Name;
        public override int GetHashCode() => (m_Name ?? "").GetHashCode();
    }
}
