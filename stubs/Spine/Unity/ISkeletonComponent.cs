// Stand-in for Spine-Unity's interface of components that own a skeleton.
namespace Spine.Unity
{
    public interface ISkeletonComponent
    {
        Skeleton Skeleton { get; }
    }
}
