/*
 * Drives the main menu through the Play helpers and checks its panels, scene loading, quitting,
 * character customizing, the orbit camera and the settings screen. Tests click buttons and set
 * fields by name in Input, then read back scene objects, Unity settings and PlayerPrefs. Restart
 * shows that saved values come back.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void PanelsFadeAndSlideTheirButtonsInOneAfterAnotherAndEndInactive()
    {
        Start();
        Input("100");
        var main = Find("MainPanel");
        Assert.True(main.activeSelf && main.GetComponent<CanvasGroup>().alpha == 1f);
        // The value −864.85 is a button's resting x, and −1528 is where the buttons of a hidden
        // panel wait.
        Assert.Equal(-864.85f, Find("Quit").transform.localPosition.x, 2);
        foreach (var name in new[] { "CustomPanel", "SettingsPanel", "OnlinePanel", "LobbyPanel" })
            Assert.True(!Find(name).activeSelf && Find(name).GetComponent<CanvasGroup>().alpha == 0f, name);
        Assert.Equal(-1528f, Find("Apply").transform.localPosition.x, 2);

        Input("Custom", "40");
        // Partway in, the first row has moved while the last has not, so the rows slide in one
        // after another.
        Assert.True(Find("BodyRow").transform.localPosition.x > -1000f && Find("BagRow").transform.localPosition.x == -1528f);
        Assert.False(Get<CharacterDragMover>("Main Camera").isCustomizeStart);
        Input("40");
        Assert.True(!main.activeSelf && Find("CustomPanel").GetComponent<CanvasGroup>().alpha == 1f);
        Assert.Equal(-864.9f, Find("BagRow").transform.localPosition.x, 2);
        Assert.True(Get<CharacterDragMover>("Main Camera").isCustomizeStart);

        Input("CustomBack", "80");
        Assert.True(main.activeSelf && !Find("CustomPanel").activeSelf);
        Assert.False(Get<CharacterDragMover>("Main Camera").isCustomizeStart);

        // Pressing back before the panel has finished opening must still end on the main panel.
        Input("Custom", "25", "CustomBack", "80");
        Assert.True(main.activeSelf && !Find("CustomPanel").activeSelf);
        Assert.False(Get<CharacterDragMover>("Main Camera").isCustomizeStart);
    }

    [Fact]
    public void PlayLoadsTheSceneAtBuildIndexOne()
    {
        Start();
        Input("50", "Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal("Design", SceneManager.GetActiveScene().name);
        Assert.Null(GameObject.Find("Character"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Start();
        Input("50", "Quit", "100");
        Assert.True(Application.quitRequested);
        // A count of 51 shows the game stopped right after Quit instead of running the last 100
        // steps.
        Assert.Equal(51, Time.frameCount);
    }

    [Fact]
    public void SavedLooksAndNameComeBackAfterARestart()
    {
        Start();
        Input("50", "Custom", "80", "HairNext", "HairNext", "NameInput=Bob", "Save");
        Restart();
        // Two HairNext presses from item 0 leave item 2 shown, and both the index and the name
        // survive the restart.
        Assert.Equal(new[] { false, false, true, false }, Enumerable.Range(0, 4).Select(i => Find("Hair_" + i).activeSelf));
        Assert.Equal("Bob", Get<TextMeshProUGUI>("NameLabel").text);
        Assert.Equal("Bob", Get<TMP_InputField>("NameInput").text);
        Assert.Equal(2, PlayerPrefs.GetInt("Char_Hair"));
    }

    [Fact]
    public void ItemsWrapAroundAndSetItemClamps()
    {
        Start();
        Input("1");
        var customizer = Get<CharacterCustomizer>("Character");
        customizer.PrevItem("Body");
        // PrevItem on the first of three bodies wraps to the last, and NextItem wraps back to 0.
        Assert.Equal(new[] { false, false, true }, Enumerable.Range(0, 3).Select(i => Find("Body_" + i).activeSelf));
        customizer.NextItem("Body");
        Assert.True(Find("Body_0").activeSelf);
        // The 7 is clamped to the last of the two bags, and −2 to the first.
        customizer.SetItem("Bag", 7);
        Assert.True(Find("Bag_1").activeSelf && !Find("Bag_0").activeSelf);
        customizer.SetItem("Bag", -2);
        Assert.True(Find("Bag_0").activeSelf && !Find("Bag_1").activeSelf);
    }

    [Fact]
    public void OrbitCameraFacesTheCharacterAndTurnsAndZoomsOnlyWhileCustomizing()
    {
        Start();
        Input("5", "5 Mouse0 Mouse_X=2");
        var camera = Find("Main Camera").transform;
        // A drag before customizing leaves the camera at its start, 8.7 from the character and
        // facing −z.
        Near(new Vector3(0f, 1f, 8.7f), camera.position, 0.25f);
        Near(Vector3.back, camera.forward);

        Input("Custom", "80", "5 Mouse0 Mouse_X=2");
        var flat = new Vector3(camera.position.x, 0f, camera.position.z);
        Assert.Equal(8.7f, flat.magnitude, 0.25f);
        // While customizing, the same drag turns the camera around the character to a yaw of 230°
        // at the same ground distance.
        Assert.Equal(230f, camera.eulerAngles.y, 1);
        Near(-flat.normalized, camera.forward, 0.05f);

        Input("Mouse_ScrollWheel=100");
        // A large scroll zooms in to 2 and no closer.
        Assert.Equal(2f, new Vector3(camera.position.x, 0f, camera.position.z).magnitude, 0.25f);
    }

    [Fact]
    public void SettingsShowCurrentValuesAndApplySavesThem()
    {
        Start();
        Input("50", "Settings", "80");
        Assert.Equal(new[] { 5, 3, 4, 2 }, new[] { "Quality", "Resolution", "AntiAliasing", "InputMethod" }.Select(n => Get<TMP_Dropdown>(n).options.Count));
        // The defaults are quality level 3, the 1920 × 1080 entry (index 2 of the three
        // resolutions) and no anti-aliasing.
        Assert.Equal(new[] { 3, 2, 0, 0 }, new[] { "Quality", "Resolution", "AntiAliasing", "InputMethod" }.Select(n => Get<TMP_Dropdown>(n).value));

        Input("Quality=1 Resolution=0 AntiAliasing=2 InputMethod=1 Sensitivity=3 Volume=0.5 Fullscreen=false", "Apply");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
        // Anti-aliasing option 2 applies a value of 4.
        Assert.Equal(4, QualitySettings.antiAliasing);
        Assert.Equal(0.5f, AudioListener.volume);

        Restart();
        Assert.Equal(3f, Get<UnityEngine.UI.Slider>("Sensitivity").value);
        Assert.Equal(0.5f, Get<UnityEngine.UI.Slider>("Volume").value);
        Assert.Equal(1, Get<TMP_Dropdown>("InputMethod").value);
    }
}
