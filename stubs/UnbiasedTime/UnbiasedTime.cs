// Stand-in for the UnbiasedTime asset: the system clock (UTC) stands in for the time server, so it never fails.
using System;
using UnityEngine;

namespace UnbiasedTimeManager
{
    public class UnbiasedTime : MonoBehaviour
    {
        public static UnbiasedTime Instance { get; private set; }

        public bool IsFailed => false;

        public DateTime dateTime => DateTime.UtcNow;

        public static void Init()
        {
            if (Instance == null)
                Instance = new GameObject("UnbiasedTime").AddComponent<UnbiasedTime>();
        }

        // Asks the time server again; the system clock needs nothing.
        public void Initialize()
        {
        }
    }
}
