using System;

namespace framework.utils
{
    public class XMath
    {
        private static Random random = new Random();

        /// <summary>
        /// From min up to, but not including, max; min when the range is empty.
        /// </summary>
        public static int GetRandom(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return random.Next(min, max);
        }

        public static float GetRandom(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }
}
