using System.Reflection;

public static class ObjectHelper {
    /// <summary>
    /// A new object of source's type with its fields copied, so an unstarted iterator runs afresh
    /// from each copy; what the fields point to is shared.
    /// </summary>
    public static T DeepCopy<T>(T source) {
        MethodInfo clone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        return (T)clone.Invoke(source, null);
    }
}
