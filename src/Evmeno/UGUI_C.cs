/*
 * Stacks content RectTransforms top-down inside a group. Each item is sized to its height and
 * moved below the previous one, and then the group is sized to the total. For example, with top
 * 10, space 5, bottom 10 and heights 20 and 30, the items sit at y -10 and -35, and the group
 * becomes 80 tall.
 */
using System;
using UnityEngine;

namespace Evmeno {
    public class UGUI_C {
        [Serializable]
        public struct ContentGroupData {
            public float height;
            public RectTransform contentRtrf;

            public ContentGroupData(float height, RectTransform contentRtrf) {
                this.height = height;
                this.contentRtrf = contentRtrf;
            }
        }

        public static void SetContentGroupResize_Func(RectTransform _contentGroupRtrf, float _groupSpace = 0f, float _topSpace = 0f, float _bottomSpace = 0f, params ContentGroupData[] _dataArr) {
            float height = _topSpace;

            for (int i = 0; i < _dataArr.Length; i++) {
                var item = _dataArr[i];

                var contentRtrf = item.contentRtrf;
                var contentHeight = item.height;

                contentRtrf.SetDynamicSize_Func(contentHeight, DirectionType.Down);

                // The item moves down by the running total, which includes the top space and each
                // earlier height plus its group space.
                contentRtrf.anchoredPosition = Vector3.down * height;

                // The group space is also added after the last item, so it ends up in the group's
                // final height along with _bottomSpace.
                height += (contentHeight + _groupSpace);
            }

            _contentGroupRtrf.SetDynamicSize_Func(height + _bottomSpace, DirectionType.Down);
        }
    }
}
