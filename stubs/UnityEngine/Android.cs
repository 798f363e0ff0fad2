// Stand-in for the Android device behind Unity's AndroidJavaClass and AndroidJavaObject: each call
// prints the class, the method and its arguments. Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public override string ToString() { return className; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("Android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is string ? "\"" + a + "\"" : a)) + ")");
        }

        public T GetStatic<T>(string fieldName)
        {
            Console.WriteLine("Android: " + className + "." + fieldName);
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }
    }
}
