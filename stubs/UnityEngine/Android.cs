// A plain stand-in for Unity's bridge to Java: AndroidJavaObject.Call reaches a C# object's method by its
// Java name and argument types. It is not Unity's code.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className)
        {
        }

        // UnityPlayer's currentActivity is the only static field asked for: the game's activity stand-in.
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(new GameActivity());
        }
    }

    public class AndroidJavaObject
    {
        private readonly object target;

        internal AndroidJavaObject(object target)
        {
            this.target = target;
        }

        // Throws when no method matches, as a missing Java method does.
        public T Call<T>(string methodName, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, Array.ConvertAll(args, a => a.GetType()))
                ?? throw new MissingMethodException(target.GetType().Name, methodName);
            return (T)method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }
    }
}
