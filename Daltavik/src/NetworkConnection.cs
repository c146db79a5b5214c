/*
 * Scene-persistent singleton that reports whether the device can reach the internet by carrier
 * data or local network.
 */
using UnityEngine;

public class NetworkConnection : SingletonMonoBehavibour<NetworkConnection> {   

    private bool isConnected = false;

    private void Awake()
    {
        // ゲームオブジェクトを破棄しない
        DontDestroyOnLoad(this.gameObject);
    }

    public bool IsConnected()
    {
        // NotReachable returns false.
        return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
    }
}
