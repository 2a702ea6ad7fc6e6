/*
 * Reports whether two arrays hold equal elements in the same order, using object.Equals for each
 * pair; the same instance or two nulls count as equal, and a single null does not.
 */
namespace PridaDor.Services
{
    public class ArrayComparer
    {
        public static bool Compare<T>(T[] a1, T[] a2)
        {
            if (a1 == a2)
                return true;

            if (a1 == null || a2 == null)
                return false;

            if (a1.Length != a2.Length)
                return false;

            for (int i = 0; i < a1.Length; i++)
                if (!Equals(a1[i], a2[i])) return false;

            return true;
        }
    }
}
