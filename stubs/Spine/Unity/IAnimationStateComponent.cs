// Stand-in for Spine-Unity's interface of components that own an animation state.
namespace Spine.Unity
{
    public interface IAnimationStateComponent
    {
        AnimationState AnimationState { get; }
    }
}
