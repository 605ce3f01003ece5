/*
 * Converts enum values to raw numbers and searches loaded assemblies for an enum type by its full
 * name.
 */
using System;
using System.Reflection;

public static class EnumUtil {
    public static byte EnumToByte<T>(T value) where T : Enum {
        // Unboxing only succeeds when the enum's underlying type is byte, and otherwise throws
        // InvalidCastException.
        return (byte)(object)value;
    }

    public static int EnumToInt<T>(this T value) where T : Enum {
        return (int)(object)value;
    }

    public static Type GetEnumType(string enumName) {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
            Type type = assembly.GetType(enumName);
            if (type == null)
                continue;
            if (type.IsEnum)
                return type;
        }
        // Null when no loaded assembly holds an enum of that name.
        return null;
    }
}
