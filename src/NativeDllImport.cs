/*
 * Binds the signature_hmac export of the native rasign library as a static method that returns a
 * string.
 */
using System;
using System.Runtime.InteropServices;

public class NativeDllImport
{
    [DllImport("rasign", EntryPoint = "signature_hmac")]
    public static extern string signature_hmac(int method_id, int key_id, string url, UInt32 timestamp, string data);

}
