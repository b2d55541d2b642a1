using UnityEngine;

namespace Evmeno {
    public static class Random_C {
        // [0.0, 1.0]
        public static float GetValue => Random.value;

        /// <summary>
        /// int형 최소값, 최대값과 값 리턴
        /// </summary>
        public static int Random_Func(int _min, int _max) {
            // The int overload excludes max: (0, 3) yields 0, 1 or 2.
            return Random.Range(_min, _max);
        }

        /// <summary>
        /// float형 최소값, 최대값과 값 리턴
        /// </summary>
        public static float Random_Func(float _min, float _max) {
            // The float overload includes both ends.
            return Random.Range(_min, _max);
        }

        /// <summary>
        /// 2개의 최소, 최대값 구조체 값 리턴
        /// </summary>
        public static float Random_Func(Vector2 _range) {
            return Random.Range(_range.x, _range.y);
        }

        public static bool Random_Func() {
            return Random.value < 0.5f;
        }

        /// <summary>
        /// 최소,최대 포지션으로 이루어진 포지션 박스 안에 램덤 포지션
        /// </summary>
        public static Vector2 RandomePos_Func(Transform _minPosTrf, Transform _maxPosTrf) {
            return RandomePos_Func(_minPosTrf.position, _maxPosTrf.position);
        }

        /// <summary>
        /// 최소, 최대 벡터 포지션을 대각선으로 한 음영 안에 램덤 포지션
        /// </summary>
        public static Vector2 RandomePos_Func(Vector2 _minPos, Vector2 _maxPos) {
            return RandomePos_Func(_minPos.x, _maxPos.x, _minPos.y, _maxPos.y);
        }

        /// <summary>
        /// 각RadomRange로 만들어진 랜덤 포지션
        /// </summary>
        public static Vector2 RandomePos_Func(float _minPosX, float _maxPosX, float _minPosY, float _maxPosY) {
            float xValue = Random.Range(_minPosX, _maxPosX);
            float yValue = Random.Range(_minPosY, _maxPosY);

            return new Vector2(xValue, yValue);
        }

        /// <summary>
        /// RandomPercent 확률에 대한 정보를 전달하면 앞의 인자에 대한 확률을 돌림.
        /// </summary>
        /// <param name="_maxPercent"> AtMostPercent : 최고 램덤값 (1~_maxPerecnt)</param>
        /// <param name="_checkPercent">   : 램덤값에 대한 확률 체크 (1~_maxPerecnt)</param>
        public static bool CheckPercent_Func(int _maxPercent, int _checkPercent = 1) {
            // Range(0, max) yields 0..max-1, so the chance is _checkPercent / _maxPercent. For
            // example, (100, 30) is true for 0..29, which is 30%. A check of 0 or less never
            // passes; a check of max or more always does.
            return Random.Range(0, _maxPercent) <= _checkPercent - 1;
        }

        /// <summary>
        /// 넘어온 아이템들 중 하나 리턴(2가지)
        /// </summary>
        public static T GetRandomItem_Func<T>(T _item1, T _item2) {
            return Random.value < 0.5f ? _item1 : _item2;
        }

        /// <summary>
        /// 넘어온 아이템들 중 하나 리턴(3가지)
        /// </summary>
        public static T GetRandomItem_Func<T>(T _item1, T _item2, T _item3) {
            float randValue = Random.value;

            // The thresholds leave item3 a slightly larger share, 0.334.
            if (randValue < 0.333f) return _item1;
            else if (randValue < 0.666f) return _item2;
            else return _item3;
        }

        /// <summary>
        /// 넘어온 아이템들 중 하나 리턴(4가지)
        /// </summary>
        public static T GetRandomItem_Func<T>(T _item1, T _item2, T _item3, T _item4) {
            float randValue = Random.value;

            if (randValue < 0.25f) return _item1;
            else if (randValue < 0.50f) return _item2;
            else if (randValue < 0.75f) return _item3;
            else return _item4;
        }

        /// <summary>
        /// Treats the value as a probability. Values of 0 or less are never true, values of 1 or
        /// more are always true, and anything between is true with that chance.
        /// </summary>
        public static bool IsRandom_Func(this float _value) {
            if (0 >= _value) return false;
            if (1 <= _value) return true;

            return Random.value <= _value;
        }
    }
}
