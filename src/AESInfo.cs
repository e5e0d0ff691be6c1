/*
 * Singleton holding an AES password and IV as strings, each set through its own setter.
 */
using UnityEngine;

public class AESInfo : SingletonBase<AESInfo>
{
    public string _AESPassword { get; private set; }
    public void SetAESPassword(string aesPassword) { _AESPassword = aesPassword; }

    public string _AESIV { get; private set; }
    public void SetAESIV(string aesIV) { _AESIV = aesIV; }
}
