/*
 * Starts a Mirror session from two UI buttons: Host starts a host, and Join starts a client at the
 * typed address, falling back to localhost when the field is blank. Both first call CloseAll,
 * which detaches the direction transform, turns off drag movement, tweens the camera to a fixed
 * pose over one second with DOTween, makes the canvas group fully opaque and shows the plane.
 */
using DG.Tweening;
using Mirror;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SimpleNetworkHUD : MonoBehaviour
{
    public Button hostButton; // Host butonunu
    public Button joinButton; // Join butonunu
    public List<GameObject> connectedComponents; // Bağlantı sonrası devre dışı bırakılacak bileşenler
    public CanvasGroup canvasGroup;
    public GameObject plane;
    public Transform cam;
    public CharacterDragMover dragMover;
    public Transform direction;
    public TMP_InputField ipInputField;

    private void Start()
    {
        // Butonlara tıklama işlevleri ekleyin
        hostButton.onClick.AddListener(OnClickHost);
        // Listeners are attached in Start, so clicks before this component starts do nothing.
        joinButton.onClick.AddListener(OnClickJoin);
    }

    private void OnClickHost()
    {
        Debug.Log("HOSTING...");
        CloseAll();
        NetworkManager.singleton.StartHost(); // Host işlevini başlat
    }

    private void OnClickJoin()
    {
        string ipAddress = ipInputField.text;
        // Eğer IP girilmemişse "localhost" kullan
        if (string.IsNullOrWhiteSpace(ipAddress))
        {
            ipAddress = "localhost";
        }
        Debug.Log("JOINING TO: " + ipAddress);
        CloseAll();
        // IP adresini NetworkManager'a ayarla
        NetworkManager.singleton.networkAddress = ipAddress;
        NetworkManager.singleton.StartClient();
    }

    private void CloseAll()
    {
        // Clearing the parent keeps its world position, so it stops following its former parent.
        direction.parent = null;
        dragMover.enabled = false;
        cam.DOMove(new Vector3(-12.242422f,132.07077f,-9.601494f), 1f);
        cam.DORotate(new Vector3(356.59537f,176.73701f,0.009229347f), 1f);
        canvasGroup.alpha = 1;
        plane.SetActive(true);
    }

}
