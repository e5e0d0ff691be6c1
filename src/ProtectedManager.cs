/*
 * Loads an assembly at runtime from a byte array. A native "decryptor" library decrypts the bytes
 * first. The manager then keeps reflection handles to the _Value property of two classes, one
 * holding a float and one an int. Setup must succeed before any other member is used. Callers
 * create instances through GetFloatInstance or GetIntInstance and then read and write them only
 * through the matching Get and Set methods.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

public class ProtectedManager : SingletonBase<ProtectedManager>
{
	private static readonly string FloatClassName	= "ProtectedfloatVal";
	private static readonly string IntClassName		= "ProtectedIntVal";
	
	/// <summary>
	/// Setup loads the same array right after this call, so the decrypted bytes have to end up in
	/// that array.
	/// </summary>
	[DllImport ("decryptor", EntryPoint="Decrypt")]
	private static extern void Decrypt(byte[] bytes, uint size);
	
	private Assembly		_assembly;
	private Type			_floatType;
	private Type			_intType;
	
	private MethodInfo		_floatSetValueMethod;
	private MethodInfo		_intSetValueMethod;
	
	private MethodInfo		_floatGetValueMethod;
	private MethodInfo		_intGetValueMethod;
	
	/// <summary>
	/// This address is only returned by GetDownloadURL; nothing in this class fetches it.
	/// </summary>
	private string			_downloadURL		= "https://cdn.example/protectedTest/protected.dll";
	

	public ProtectedManager()
	{
		
	}
	
	public bool Setup(byte[]bytes)
	{
		// Decryption happens before the try block, so a failure here is not turned into a false
		// return.
		Decrypt(bytes, (uint)bytes.Length);
		
		try
		{
			_assembly = Assembly.Load(bytes);	
		}
		catch(Exception e)
		{
			Debug.LogError(e.ToString());
			return false;
		}
		
		// A null assembly is treated like a load exception: the error is logged and false is
		// returned.
		if(_assembly == null)
		{
			Debug.LogError("_assembly is null");
			return false;
		}
		
		// The types are looked up by their full name with no namespace, so the loaded classes must
		// sit in the global namespace.
		_floatType = _assembly.GetType(FloatClassName);
		_intType = _assembly.GetType(IntClassName);
		
		
		_floatGetValueMethod = _floatType.GetProperty("_Value").GetGetMethod();
		_intGetValueMethod = _intType.GetProperty("_Value").GetGetMethod();
		
		_floatSetValueMethod	= _floatType.GetProperty("_Value").GetSetMethod();
		_intSetValueMethod		= _intType.GetProperty("_Value").GetSetMethod();

		return true;
	}
	
	public string GetDownloadURL()
	{
		return _downloadURL;
	}
	
	public object GetFloatInstance()
	{
		// A new instance comes from the loaded assembly each time, using its parameterless
		// constructor.
		return _assembly.CreateInstance(FloatClassName);
	}
	
	public object GetIntInstance()
	{
		return _assembly.CreateInstance(IntClassName);
	}
	
	
	public float GetFloatValue(object instance)
	{
		// The getter is invoked with no arguments and the boxed result is unboxed, so instance
		// must come from GetFloatInstance.
		return (float)_floatGetValueMethod.Invoke(instance, null);
	}
	
	public int GetIntValue(object instance)
	{
		return (int)_intGetValueMethod.Invoke(instance, null);
	}
	
	public void SetFloatValue(object instance, float value)
	{
		// The value is boxed into a one-element argument array for the property setter.
		_floatSetValueMethod.Invoke(instance, new object[] { value });
	}
	
	public void SetIntValue(object instance, int value)
	{
		_intSetValueMethod.Invoke(instance, new object[] { value });
	}
}
