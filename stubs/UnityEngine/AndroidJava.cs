// Stand-in of UnityEngine.AndroidJavaClass and AndroidJavaObject: there is no Java VM on a desktop
// player, so every call into Java throws, as it does there.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw NoJava(className);
        }

        protected AndroidJavaObject()
        {
        }

        internal static Exception NoJava(string what)
        {
            return new Exception("No Java VM on this platform: " + what);
        }

        public void Call(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args)
        {
            throw NoJava(methodName);
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            throw NoJava(fieldName);
        }

        /// <summary>
        /// Nothing is held, so this releases nothing; Unity's Dispose releases the object's Java
        /// reference.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            throw NoJava(className);
        }
    }
}
