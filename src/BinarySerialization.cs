using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Turns [Serializable] objects into bytes and back with the BinaryFormatter, so they can travel in
/// RPCs.
/// </summary>
public static class BinarySerialization
{
    static BinarySerialization()
    {
        // The runtime ships the formatter switched off; the Formatters package works once this is on.
        AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
    }

#pragma warning disable SYSLIB0011
    public static byte[] SerializeObjectToByteArray(object obj)
    {
        using (MemoryStream stream = new MemoryStream())
        {
            new BinaryFormatter().Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    // Gives default (null for classes) when the bytes do not hold a T.
    public static T DeserializeObject<T>(byte[] bytes)
    {
        try
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                return new BinaryFormatter().Deserialize(stream) is T obj ? obj : default;
            }
        }
        catch (SerializationException e)
        {
            UnityEngine.Debug.LogError(e.Message);
            return default;
        }
    }
#pragma warning restore SYSLIB0011
}
