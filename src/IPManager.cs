/*
 * Exposes the server host strings statically once Awake runs; Network reads ConnectIPv4 when it is
 * created.
 */
using UnityEngine;

public class IPManager : MonoBehaviour
{
    public static IPManager Instance;
    public string ConnectIPv4 = "192.168.1.101";    
    public string ConnectIPv6 = "192.168.1.101";
    private void Awake()
    {
        Instance = this;
    }
}
