/*
 * Throws an exception of a chosen type when a condition holds. The null and blank checks all
 * funnel into Against, including the params overloads that check each element in turn.
 */
using System;

namespace Landeno.Catalogues.Updater.Data
{
    internal static class Guard
    {
        public static void CheckForNull(object target)
        {
            Guard.CheckForNull(target, String.Empty);
        }

        public static void CheckForNull(object target, string message)
        {
            Against<ArgumentNullException>(target == null, message);
        }

        public static void CheckForNull(params object[] targets)
        {
            Against<ArgumentException>(targets == null, "Arguments are null");

            foreach (var target in targets)
                Guard.CheckForNull(target);
        }

        public static void CheckForNullOrEmpty(string value)
        {
            Guard.CheckForNullOrEmpty(value, String.Empty);
        }

        public static void CheckForNullOrEmpty(string value, string message)
        {
            // Whitespace-only strings fail too, not just null or empty.
            Against<ArgumentException>(String.IsNullOrWhiteSpace(value), message);
        }

        public static void CheckForNullOrEmpty(params string[] targets)
        {
            // A null array throws ArgumentException before the loop, and the first blank element
            // stops the loop by throwing.
            Against<ArgumentException>(targets == null, "Arguments are null");

            foreach (var target in targets)
                Guard.CheckForNullOrEmpty(target);
        }

        public static void Against<TException>(bool condition, string message) where TException : System.Exception
        {
            // The message is passed to the exception type's constructor that takes one string.
            if (condition)
                throw (TException)Activator.CreateInstance(typeof(TException), message);
        }
    }
}
