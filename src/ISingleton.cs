/*
 * Generic lazy singleton. The first read of Instance finds T's parameterless non-public
 * constructor by reflection, invokes it and caches the result. Public constructors are not
 * searched, so a T without a non-public parameterless constructor makes Instance throw.
 */
using System;
using System.Reflection;
using UnityEngine;

public class ISingleton<T> where T : ISingleton<T> {
    private static  T mInstance;
    protected ISingleton() { }
    public static T Instance {
        get {
            if(mInstance == null) {
                ConstructorInfo[] ctors = typeof(T).GetConstructors(BindingFlags.Instance | BindingFlags.NonPublic);
                ConstructorInfo ctor = Array.Find(ctors, c => c.GetParameters().Length == 0);
                if(ctor == null) {
                    throw new Exception("Non-public ctor() not found!");
                }

                mInstance = ctor.Invoke(null) as T;
                Debug.Log(11);
            }

            return mInstance;
        }
    }
}
