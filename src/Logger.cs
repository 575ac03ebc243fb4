/*
 * Lazily created singleton whose LogDebug and LogError both write the given text unchanged to
 * standard output through System.Console.
 */
using UnityEngine;

public class Logger
{
    
	public static Logger Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Logger();
            }
            return instance;
        }
    }

    private static Logger instance;

    public void LogDebug(string log)
    {
        System.Console.WriteLine(log);
    }

    public void LogError(string log)
    {
        System.Console.WriteLine(log);
    }

}
