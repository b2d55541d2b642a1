// Stand-in for the in-game logs viewer: nothing is drawn.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
