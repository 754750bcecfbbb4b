// Stand-in for the phone (not here): its Java classes, reached through AndroidJavaClass and
// AndroidJavaObject, and its local notifications. Each call is printed with its arguments.
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args) : this(className) =>
            Engine.Print($"android: new {className}({Join(args)})");

        protected AndroidJavaObject(string className) { this.className = className; }

        static string Join(object[] args) => string.Join(", ", args.Select(a => a?.ToString()));

        // A result that the scripts use is another object, or the member's full name for a string.
        T Answer<T>(string member, object[] args)
        {
            Engine.Print($"android: {className}.{member}({Join(args)})");
            if (typeof(T) == typeof(string)) return (T)(object)(className + "." + member);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className + "." + member + "()") : default;
        }

        public void Call(string methodName, params object[] args) => Answer<object>(methodName, args);
        public T Call<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Answer<T>(methodName, args);
        public T GetStatic<T>(string fieldName) => Answer<T>(fieldName, new object[0]);
        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

/// <summary>The phone's local notifications.</summary>
public static class LocalNotification
{
    public static void SendNotification(long delaySeconds, string title, string message) =>
        UnityEngine.Engine.Print($"notification in {delaySeconds} s: {title}: {message}");
}
