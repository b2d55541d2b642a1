/*
 * Kinds of dynamic value, numbered 0 to 10 with no gaps, unlike the enums spaced by ten.
 */
namespace Evmeno.DynamicData
{
    public enum DynamicValueType
    {
        None = 0,
        Int = 1,
        Str = 2,
        Float = 3,
        Bool = 4,
        Collision2D = 5,
        DynamicInterface = 6,
        ProjectBelong = 7,
        Collider2D = 8,
        GameObject = 9,
        Infinite = 10,
    }
}
