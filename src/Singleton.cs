/*
 * Creates one shared T on first access, allowing a non-public constructor; Dispose clears it so
 * the next access builds a new one.
 */
using UnityEngine;
using System;


public class Singleton<T> : System.IDisposable where T : class
{
	public static T Instance
    {
        get
        {
            if (_instance == null)
            {
	            _instance = (T)Activator.CreateInstance(typeof(T), true);
            }
            return _instance;
        }
    }

    private static T _instance;
    
    
    public void Dispose()
    {
        _instance = null;
    }
}
