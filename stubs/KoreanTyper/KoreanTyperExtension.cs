// Stand-in for the KoreanTyper asset: types a string step by step, Hangul syllables jamo by jamo
// (initial, initial+medial, full syllable; compound medials and finals in their own steps), other letters one by one.
using System.Collections.Generic;
using System.Text;

namespace KoreanTyper
{
    public static class KoreanTyperExtension
    {
        private const int SyllableFirst = 0xAC00;
        private const int SyllableLast = 0xD7A3;
        private const string InitialJamo = "ㄱㄲㄴㄷㄸㄹㅁㅂㅃㅅㅆㅇㅈㅉㅊㅋㅌㅍㅎ";

        // Medial index -> the medial typed first when it is compound (ㅘ = ㅗ + ㅏ, ...), else -1.
        private static readonly int[] MedialFirstPart = { -1, -1, -1, -1, -1, -1, -1, -1, -1, 8, 8, 8, -1, -1, 13, 13, 13, -1, -1, 18, -1 };

        // Final index -> the final typed first when it is compound (ㄳ = ㄱ + ㅅ, ...), else 0.
        private static readonly int[] FinalFirstPart = { 0, 0, 0, 1, 0, 4, 4, 0, 0, 8, 8, 8, 8, 8, 8, 8, 0, 0, 17, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

        public static int GetTypingLength(this string _text)
        {
            int length = 0;
            foreach (char c in _text)
                length += GetSteps_Func(c).Count;
            return length;
        }

        public static string Typing(this string _text, int _step)
        {
            StringBuilder builder = new StringBuilder();
            foreach (char c in _text)
            {
                if (_step <= 0)
                    break;

                List<char> steps = GetSteps_Func(c);
                int shown = System.Math.Min(_step, steps.Count);
                builder.Append(steps[shown - 1]);
                _step -= shown;
            }
            return builder.ToString();
        }

        // How the letter looks after each of its typing steps; the last entry is the letter itself.
        private static List<char> GetSteps_Func(char _c)
        {
            List<char> steps = new List<char>();
            if (_c < SyllableFirst || _c > SyllableLast)
            {
                steps.Add(_c);
                return steps;
            }

            int index = _c - SyllableFirst;
            int initial = index / (21 * 28);
            int medial = index / 28 % 21;
            int final = index % 28;

            steps.Add(InitialJamo[initial]);
            if (MedialFirstPart[medial] >= 0)
                steps.Add(Compose_Func(initial, MedialFirstPart[medial], 0));
            steps.Add(Compose_Func(initial, medial, 0));
            if (final > 0)
            {
                if (FinalFirstPart[final] > 0)
                    steps.Add(Compose_Func(initial, medial, FinalFirstPart[final]));
                steps.Add(_c);
            }
            return steps;
        }

        private static char Compose_Func(int _initial, int _medial, int _final)
        {
            return (char)(SyllableFirst + (_initial * 21 + _medial) * 28 + _final);
        }
    }
}
