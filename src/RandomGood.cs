namespace TribbleExtinction
{
    /// <summary>
    /// Shared random sequence: pos picks the place in a sequence of count values, and each call
    /// moves it on by one, wrapping back to 0.
    /// </summary>
    public class RandomGood
    {
        public int pos;
        public int count = int.MaxValue;

        /// <summary>
        /// A value in 0 up to but not including 1, mixed from pos.
        /// </summary>
        public double NextDouble()
        {
            ulong z = (ulong)pos * 0x9E3779B97F4A7C15UL + 0x9E3779B97F4A7C15UL;
            z = (z ^ (z >> 30)) * 0xBF58476D1CE4E5B9UL;
            z = (z ^ (z >> 27)) * 0x94D049BB133111EBUL;
            z ^= z >> 31;
            pos = (pos + 1) % count;
            return (z >> 11) / (double)(1UL << 53);
        }

        /// <summary>
        /// From min up to max - 1, so Next(-10, 10) gives -10..9.
        /// </summary>
        public int Next(int min, int max)
        {
            return min + (int)(NextDouble() * (max - min));
        }
    }
}
