namespace PriviNor.Mathematics
{
    public static class Interpolation
    {
        /// <summary>
        /// Clamps value into [min, max]: 5 in [0, 3] gives 3, -2 gives 0.
        /// </summary>
        public static int BoundNumber(int value, int min, int max)
        {
            if (value < min) return min;
            if (value > max) return max;
            return value;
        }
    }
}
