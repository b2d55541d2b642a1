// Stand-in for Unity's PhysicsMaterial2D (an asset handle; no friction or bounce is simulated).
namespace UnityEngine
{
    public class PhysicsMaterial2D : Object { }
}
