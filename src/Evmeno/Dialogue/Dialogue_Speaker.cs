using UnityEngine;

namespace Evmeno.Dialogue
{
    /// <summary>
    /// The speaker shown beside a row whose speaker type matches speakerType.
    /// </summary>
    public class Dialogue_Speaker : MonoBehaviour
    {
        [SerializeField] private string speakerType;

        public string GetSpeakerType => speakerType;
    }
}
