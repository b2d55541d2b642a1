// Stand-in for BookCurlPro's paper: the front and back page objects of one sheet.
using System;
using UnityEngine;

namespace BookCurlPro
{
    [Serializable]
    public class Paper
    {
        public GameObject Front;
        public GameObject Back;
    }
}
