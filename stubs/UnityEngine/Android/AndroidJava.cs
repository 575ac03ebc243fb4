// Stand-in for Unity's Android bridge (AndroidJavaClass / AndroidJavaObject over JNI): the Java
// class com.unity3d.player.UnityPlayer is a C# class here; statics are read and methods are called
// by name through reflection.
using System;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;
        readonly Type type;

        internal AndroidJavaObject(object target, Type type)
        {
            this.target = target;
            this.type = type;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value, value.GetType()) : (T)value;
        }

        public void Call(string methodName, params object[] args)
        {
            Call<object>(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            try
            {
                return (T)type.GetMethod(methodName).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null, className == "com.unity3d.player.UnityPlayer" ? typeof(UnityPlayer) : null)
        {
        }
    }
}

namespace UnityEngine.StandIn
{
    /// <summary>com.unity3d.player.UnityPlayer: its currentActivity holds the SDK manager.</summary>
    public class UnityPlayer
    {
        public static UnityPlayerActivity currentActivity = new UnityPlayerActivity();
    }

    public class UnityPlayerActivity
    {
        public static SDKManager CurSDKManager = new SDKManager();
    }
}
