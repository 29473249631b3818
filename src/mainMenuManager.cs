/*
 * Drives the menu screens by sliding button lists in and out with DOTween and fading each panel's
 * CanvasGroup. These run as coroutines, started from public void wrappers that UI events can call.
 * Opening a menu records it in openPanel, closes the main panel, then reveals its own buttons one
 * by one. Each close routine deactivates its panel only if another panel was asked for meanwhile,
 * so fast switching does not hide the panel just chosen. The main and custom menus also switch the
 * camera orbit controls on dragMover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class mainMenuManager : MonoBehaviour
{
    public List<RectTransform> mainButtonsList;
    public List<RectTransform> customButtonList;
    public List<RectTransform> settingsButtonList;
    public List<RectTransform> onlineButtonList;
    public List<RectTransform> lobbyButtonList;
    public GameObject mainPanel;
    public GameObject customPanel;
    public GameObject settingsPanel;
    public GameObject onlinePanel;
    public GameObject lobbyPanel;
    public CharacterDragMover dragMover;
    // The panel asked for last: a close routine that is still running leaves it shown.
    private GameObject openPanel;

    void Start()
    {
        // Start opens the main menu, which also runs every other close routine so the secondary
        // panels end up hidden.
        StartCoroutine(GetMainButtons());
    }

    void Update()
    {
    }

    public void StartGame()
    {
        // Loads the scene at build index 1.
        SceneManager.LoadScene(1);
    }

    public void GetLobbyButton()
    {
        StartCoroutine(GetLobbyButtons());
    }

    public void CloseLobbyButton()
    {
        StartCoroutine(CloseLobbyButtons());
    }

    public void GetMainButton()
    {
        StartCoroutine(GetMainButtons());
    }

    public void GetCustomButtons()
    {
        StartCoroutine(GetCustomMenu());
    }

    public void GetSettingsMenu()
    {
        StartCoroutine(GetSettingsButtons());
    }

    public void CloseSettingsMenu()
    {
        StartCoroutine(CloseSettingsButtons());
    }

    public void GetOnlineMenu()
    {
        StartCoroutine(GetOnlineButtons());
    }

    public void CloseOnlineMenu()
    {
        StartCoroutine(CloseOnlineButtons());
    }

    public IEnumerator GetMainButtons()
    {
        // Set first, so every close routine started below, and any still running, treats its panel
        // as no longer wanted and deactivates it when done.
        openPanel = mainPanel;
        StartCoroutine(CloseCustomButtons());
        // The fade begins at once while SetActive(true) waits 0.3 s, so the alpha is already
        // rising when the panel shows.
        mainPanel.GetComponent<CanvasGroup>().DOFade(1f, 1f);
        CloseSettingsMenu();
        CloseOnlineMenu();
        CloseLobbyButton();
        // The 0.3 s pause lets the other panels start fading before main's buttons slide in; orbit
        // controls go off only after it.
        yield return new WaitForSeconds(0.3f);
        dragMover.isCustomizeStart = false;
        mainPanel.SetActive(true);
        for (int i = 0; i < mainButtonsList.Count; i++)
        {
            // Buttons arrive 0.2 s apart at x -864.85, staggering the entry; the close routines
            // send them back to -1528.
            mainButtonsList[i].DOLocalMoveX(-864.85f, 0.7f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(0.2f);
        }
    }

    public IEnumerator CloseMainButtons()
    {
        mainPanel.GetComponent<CanvasGroup>().DOFade(0f, 1f);
        for (int i = 0; i < mainButtonsList.Count; i++)
        {
            mainButtonsList[i].DOLocalMoveX(-1528f, 0.7f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(0.2f);
        }
        // With 4 buttons this check runs 0.8 s after the close began; if main was reopened in that
        // time, openPanel names it and the panel stays active.
        if (openPanel != mainPanel) mainPanel.SetActive(false);
    }

    public IEnumerator GetCustomMenu()
    {
        openPanel = customPanel;
        StartCoroutine(CloseMainButtons());
        yield return new WaitForSeconds(0.3f);
        customPanel.SetActive(true);
        customPanel.GetComponent<CanvasGroup>().DOFade(1f, 1f);
        for (int i = 0; i < customButtonList.Count; i++)
        {
            customButtonList[i].DOLocalMoveX(-864.9f, 0.7f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(0.2f);
        }
        // Orbit controls turn on only after every custom button has slid in: with 4 buttons, 0.3 +
        // 4 × 0.2 = 1.1 s, and only if no other menu was asked for meanwhile.
        if (openPanel == customPanel) dragMover.isCustomizeStart = true;
    }

    public IEnumerator CloseCustomButtons()
    {
        customPanel.GetComponent<CanvasGroup>().DOFade(0f, 1f);
        for (int i = 0; i < customButtonList.Count; i++)
        {
            // OutBack overshoots slightly past the target before settling, unlike the OutExpo used
            // when sliding in.
            customButtonList[i].DOLocalMoveX(-1528f, 0.7f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.2f);
        }
        if (openPanel != customPanel) customPanel.SetActive(false);
    }

    public IEnumerator GetSettingsButtons()
    {
        openPanel = settingsPanel;
        StartCoroutine(CloseMainButtons());
        yield return new WaitForSeconds(0.3f);
        settingsPanel.SetActive(true);
        settingsPanel.GetComponent<CanvasGroup>().DOFade(1f, 1f);
        for (int i = 0; i < settingsButtonList.Count; i++)
        {
            settingsButtonList[i].DOLocalMoveX(-853.1f, 0.7f).SetEase(Ease.OutExpo);
            // Settings, online and lobby stagger their buttons by 0.1 s instead of the 0.2 s used
            // by main and custom.
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator CloseSettingsButtons()
    {
        settingsPanel.GetComponent<CanvasGroup>().DOFade(0f, 1f);
        for (int i = 0; i < settingsButtonList.Count; i++)
        {
            settingsButtonList[i].DOLocalMoveX(-1528f, 0.7f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        // Deactivating only at the end keeps the panel visible while its buttons slide out.
        if (openPanel != settingsPanel) settingsPanel.SetActive(false);
    }

    public IEnumerator GetOnlineButtons()
    {
        openPanel = onlinePanel;
        StartCoroutine(CloseMainButtons());
        yield return new WaitForSeconds(0.3f);
        onlinePanel.SetActive(true);
        onlinePanel.GetComponent<CanvasGroup>().DOFade(1f, 1f);
        for (int i = 0; i < onlineButtonList.Count; i++)
        {
            onlineButtonList[i].DOLocalMoveX(-863.8f, 0.7f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator CloseOnlineButtons()
    {
        onlinePanel.GetComponent<CanvasGroup>().DOFade(0f, 1f);
        for (int i = 0; i < onlineButtonList.Count; i++)
        {
            onlineButtonList[i].DOLocalMoveX(-1528f, 0.7f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        if (openPanel != onlinePanel) onlinePanel.SetActive(false);
    }

    public IEnumerator GetLobbyButtons()
    {
        openPanel = lobbyPanel;
        StartCoroutine(CloseMainButtons());
        yield return new WaitForSeconds(0.3f);
        lobbyPanel.SetActive(true);
        lobbyPanel.GetComponent<CanvasGroup>().DOFade(1f, 1f);
        for (int i = 0; i < lobbyButtonList.Count; i++)
        {
            lobbyButtonList[i].DOLocalMoveX(-863.8f, 0.7f).SetEase(Ease.OutExpo);
            yield return new WaitForSeconds(0.1f);
        }
    }

    public IEnumerator CloseLobbyButtons()
    {
        lobbyPanel.GetComponent<CanvasGroup>().DOFade(0f, 1f);
        for (int i = 0; i < lobbyButtonList.Count; i++)
        {
            lobbyButtonList[i].DOLocalMoveX(-1528f, 0.7f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
        if (openPanel != lobbyPanel) lobbyPanel.SetActive(false);
    }

    public void ExitApp()
    {
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }
}
