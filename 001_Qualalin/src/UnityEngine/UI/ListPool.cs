using System.Collections.Generic;

namespace UnityEngine.UI
{
    /// <summary>
    /// Class to manage pool of Lists.
    /// </summary>
    internal static class ListPool<T>
    {
        // Object pool to avoid allocations.
        readonly static ObjectPool<List<T>> s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());

        /// <summary>
        /// Get a list from the pool.
        /// </summary>
        /// <returns>List from the pool.</returns>
        public static List<T> Get()
        {
            // Lists are cleared when released, so Get hands back an empty list.
            return s_ListPool.Get();
        }

        /// <summary>
        /// Release a list to the pool.
        /// </summary>
        /// <param name="toRelease">List to release.</param>
        public static void Release(List<T> toRelease)
        {
            // The list is cleared and handed out again, so the caller must not keep using it after
            // release.
            s_ListPool.Release(toRelease);
        }
    }
}
