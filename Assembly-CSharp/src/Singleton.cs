/*
 * Lazily creates one shared instance of a plain class T through its parameterless constructor on
 * the first read of instance. The setter can replace that instance, and setting null makes the
 * next read create a fresh one.
 */
using System;

public abstract class Singleton<T> where T : class, new()
{
    private static volatile T _instance;

    protected Singleton() { }

    public static T instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Activator.CreateInstance<T>();
            }
            return _instance;
        }
        set
        {
            if (_instance != value)
            {
                _instance = value;
            }
        }
    }
}
