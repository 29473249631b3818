/*
 * Stops the host when this instance is both server and connected client, or only the client
 * otherwise, then loads the StartGame scene in every case, even with no connection.
 */
using UnityEngine;
using Mirror;
using UnityEngine.SceneManagement;

public class NetworkRoomManagerHelper : MonoBehaviour
{
    public void LeaveRoom()
    {
        if (NetworkServer.active && NetworkClient.isConnected)
        {
            Debug.Log("Host odadan çıkıyor...");
            NetworkManager.singleton.StopHost();
        }
        else if (NetworkClient.isConnected)
        {
            Debug.Log("Client odadan çıkıyor...");
            NetworkManager.singleton.StopClient();
        }

        // Sahne başlangıcına geri dön (UI menü)
        SceneManager.LoadScene("StartGame");
    }
}
