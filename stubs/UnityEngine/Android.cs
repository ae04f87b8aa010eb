// A plain stand-in for Unity's Android bridge: the host activity prints each call as "activity: method(args)" and keeps it.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public class AndroidJavaObject {
        public static readonly List<string> calls = new List<string>();

        public void Call(string methodName, params object[] args) {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            calls.Add(call);
            Console.WriteLine("activity: " + call);
        }
    }

    /// <summary>Its only static is the host activity; nothing is sent back from it.</summary>
    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) {}

        public T GetStatic<T>(string fieldName) where T : AndroidJavaObject, new() {
            return new T();
        }
    }
}
