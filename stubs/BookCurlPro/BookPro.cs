// Stand-in for BookCurlPro's book: holds its papers, the paper it is open at and its settings; nothing curls or is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace BookCurlPro
{
    public class BookPro : MonoBehaviour
    {
        public bool interactable = true;
        public bool hasTransparentPages = true;
        public bool enableShadowEffect = true;
        public Image Shadow;
        public Image ShadowLTR;
        public Image LeftPageShadow;
        public Image RightPageShadow;
        public Paper[] papers;

        // 0..papers.Length: how many papers have been turned to the left.
        [SerializeField] private int currentPaper;

        public int CurrentPaper
        {
            get => currentPaper;
            set => currentPaper = value;
        }
    }
}
