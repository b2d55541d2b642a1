// Stand-in for BookCurlPro's page flipper: the page turns once the flip time has passed on the frame loop
// (CurrentPaper one forward for RightToLeft, one back for LeftToRight), then the callback runs.
// The flip mode arrives as System.Enum because the enum BookCurlPro.FlipMode lives in the game's sources
// (src/BookCurlPro/FlipMode.cs), which this stand-in library cannot reference.
using System;
using System.Collections;
using UnityEngine;

namespace BookCurlPro
{
    public static class PageFlipper
    {
        public static void FlipPage(BookPro _book, float _time, Enum _mode, Action _onFinish)
        {
            _book.StartCoroutine(Flip_Cor(_book, _time, _mode.ToString() == "RightToLeft" ? 1 : -1, _onFinish));
        }

        private static IEnumerator Flip_Cor(BookPro _book, float _time, int _direction, Action _onFinish)
        {
            yield return new WaitForSeconds(_time);
            _book.CurrentPaper += _direction;
            _onFinish?.Invoke();
        }
    }
}
