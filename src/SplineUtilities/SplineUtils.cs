/*
 * Maps values into a range; Repeat gives a remainder that is never negative, so both periodic
 * modes handle values below start without leaving the range.
 */
using UnityEngine;

namespace SplineUtilities
{
    public static class SplineUtils
    {
        /// <summary>
        /// Maps value into [start, end]: Loop repeats, PingPong goes back and forth, every other mode
        /// clamps.
        /// </summary>
        public static float WrapValue(float value, float start, float end, WrapMode mode)
        {
            float range = end - start;
            if (range <= 0f)
            {
                return start;
            }

            switch (mode)
            {
                case WrapMode.Loop:
                    return start + Repeat(value - start, range);
                case WrapMode.PingPong:
                    // Start 0, end 2, value 3: Repeat(3, 4) is 3, |3 − 2| is 1, so the result is
                    // 1, on the way back down.
                    return end - Mathf.Abs(Repeat(value - start, 2f * range) - range);
                default:
                    return Mathf.Clamp(value, start, end);
            }
        }

        private static float Repeat(float value, float length)
        {
            float rest = value % length;
            return rest < 0f ? rest + length : rest;
        }
    }
}
