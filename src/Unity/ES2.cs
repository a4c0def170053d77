using UnityEngine;

namespace SeltaVel.Core.Unity
{
    /// <summary>
    /// This a a wrapper around Easy Save. This allows it to be removed from dependancies as it is MASSIVE
    /// </summary>
    public static class ES2
    {
        /// <summary>
        /// Every member is inert. Exists is always false, loads return null or default, and writes
        /// and deletes do nothing.
        /// </summary>
        public static bool Exists(string str)
        {
            return false;
        }

        public static void Delete(string str)
        {

        }

        public static void Save(object o, string str)
        {

        }

        public static void SaveRaw(object o, string str)
        {

        }

        public static Texture2D LoadImage(string str)
        {
            return null;
        }

        public static T Load<T>(string s)
        {
            return default(T);
        }

        public static T[] LoadArray<T>(string s)
        {
            return null;
        }

        public static string[] GetFiles(string str)
        {
            // Returns a single entry "S", not an empty array.
            return new [] {"S"};
        }

        public static byte[] LoadRaw(string str)
        {
            return null;
        }
    }

}
