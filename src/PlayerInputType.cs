/*
 * Wraps an Input System InputValue with a static object-to-bytes and bytes-to-object pair, leaving
 * the byte conversion to Utils extension methods.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using Utils;

public class PlayerInputType
{
    public InputValue InputValue;

    public static byte[] Serialize(object obj)
    {
        // Any object other than a PlayerInputType throws InvalidCastException here.
        PlayerInputType t = (PlayerInputType)obj;
        return t.InputValue.SerializeToByteArray();
    }

    public static object Deserialize(byte[] bytes)
    {
        PlayerInputType t = new PlayerInputType();
        t.InputValue = bytes.Deserialize<InputValue>();
        return t;
    }
}
