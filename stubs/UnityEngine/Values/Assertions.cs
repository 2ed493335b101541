// Stand-in for the engine's UnityEngine.Assertions (checks that throw on failure).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage)
            : base(string.IsNullOrEmpty(userMessage) ? message : message + "\n" + userMessage)
        {
        }
    }

    /// <summary>
    /// In Unity these methods compile only when UNITY_ASSERTIONS is defined. Here every call always
    /// runs and throws AssertionException on failure.
    /// </summary>
    public static class Assert
    {
        private static void Fail(string message, string userMessage)
        {
            throw new AssertionException(message, userMessage);
        }

        // A destroyed engine object counts as null.
        private static bool IsNullValue(object value)
        {
            if (value is Object o)
            {
                return o == null;
            }
            return value == null;
        }

        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                Fail("Assertion failed. Value was False", message);
            }
        }

        public static void IsFalse(bool condition, string message = null)
        {
            if (condition)
            {
                Fail("Assertion failed. Value was True", message);
            }
        }

        public static void IsNull<T>(T value, string message = null) where T : class
        {
            if (!IsNullValue(value))
            {
                Fail("Assertion failed. Value was not Null", message);
            }
        }

        public static void IsNotNull<T>(T value, string message = null) where T : class
        {
            if (IsNullValue(value))
            {
                Fail("Assertion failed. Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                Fail("Assertion failure. Values are not equal.\nExpected: " + expected + " == " + actual, message);
            }
        }

        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (EqualityComparer<T>.Default.Equals(expected, actual))
            {
                Fail("Assertion failure. Values are equal.\nExpected: " + expected + " != " + actual, message);
            }
        }
    }
}
