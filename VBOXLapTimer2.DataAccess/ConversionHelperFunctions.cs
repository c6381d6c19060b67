namespace VBOXLapTimer2.DataAccess;

using System.Reflection;
using System.Runtime.InteropServices;

public static class ConversionHelperFunctions
{
    /// <summary>The SizeConst of the named field (public or not) of <typeparamref name="T"/>.</summary>
    public static int GetMarshalArrayLength<T>(string memberName)
        => typeof(T).GetField(memberName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)!
            .GetCustomAttribute<MarshalAsAttribute>()!.SizeConst;

    /// <summary>
    /// Pads or cuts <paramref name="data"/> to the named field's marshalled length, keeping the last
    /// <paramref name="reserved"/> elements as padding.
    /// </summary>
    public static TElem[] FitToMarshaledArray<TStruct, TElem>(string fieldName, TElem[] data, TElem pad, int reserved)
    {
        var length = GetMarshalArrayLength<TStruct>(fieldName);
        return data.Take(length - reserved).ToArrayAndPadOrTruncate(length, pad);
    }

    public static T[] ToArrayAndPadOrTruncate<T>(this IEnumerable<T> source, int size, T pad)
        => source.Concat(Enumerable.Repeat(pad, size)).Take(size).ToArray();
}
