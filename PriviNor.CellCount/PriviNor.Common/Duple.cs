namespace PriviNor.Common
{
    /// <summary>
    /// Holder of small shared types, referenced as PriviNor.Common.Common.
    /// </summary>
    public static class Common
    {
        /// <summary>
        /// A pair of values.
        /// </summary>
        public class Duple<T1, T2>
        {
            public Duple(T1 first, T2 second)
            {
                First = first;
                Second = second;
            }

            public T1 First { get; private set; }

            public T2 Second { get; private set; }
        }
    }
}
