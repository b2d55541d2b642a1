/*
 * Delegates returning nothing or a T, with success reported through an out bool.
 */
using UnityEngine;

namespace UnbiasedTimeManager
{
    public delegate void ThreatedEvent(out bool success);
    public delegate T ThreatedEvent<T>(out bool success);
}
