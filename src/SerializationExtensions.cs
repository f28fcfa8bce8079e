namespace Utils
{
    /// <summary>
    /// Byte array serialization as extension methods, through BinarySerialization.
    /// </summary>
    public static class SerializationExtensions
    {
        public static byte[] SerializeToByteArray(this object obj)
        {
            return BinarySerialization.SerializeObjectToByteArray(obj);
        }

        public static T Deserialize<T>(this byte[] bytes)
        {
            return BinarySerialization.DeserializeObject<T>(bytes);
        }
    }
}
