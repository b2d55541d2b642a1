/*
 * Walks a grid in a staggered pattern and calls back with each chosen (x, y). Columns step by
 * _interval. Within a column y steps by twice the interval, and the starting y switches between 0
 * and _interval from one column to the next, with a random start.
 */
namespace Evmeno {
    public static class Logic_C {
        // _callback(xIdx, yIdx)
        public static void OnZigZagTile_Func(int _xMax, int _yMax, System.Action<int, int> _loopCallback, int _interval = 1, int _xBegin = 0) {
            bool isFirst = Random_C.IsRandom_Func(0.5f);


            // For example, with _interval 1 and _yMax 5, one column visits y = 0, 2, 4 and the
            // next visits y = 1, 3.
            int nextY = _interval * 2;
            for (int x = _xBegin; x < _xMax; x+= _interval) {
                int yIdx = isFirst ? _interval : 0;

                while (_yMax > yIdx) {
                    _loopCallback.Invoke(x, yIdx);

                    yIdx += nextY;
                }

                isFirst = !isFirst;
            }
        }
    }
}
