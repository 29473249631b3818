/*
 * At start, fills the quality, resolution, anti-aliasing and input-method dropdowns and sets the
 * sliders and toggle from current engine settings or PlayerPrefs. ApplySettings reads them back
 * and applies quality, resolution, fullscreen, anti-aliasing and volume. It also stores
 * sensitivity, volume and input method in PlayerPrefs. The resolution dropdown index maps directly
 * into the array captured during setup, so setup must run before applying.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsMenu : MonoBehaviour
{
    [Header("Dropdowns")]
    public TMP_Dropdown qualityDropdown;
    public TMP_Dropdown resolutionDropdown;
    public TMP_Dropdown msaDropdown;
    public TMP_Dropdown inputMethodDropdown;

    [Header("Sliders")]
    public Slider sensivitySlider;
    public Slider volumeSlider;

    [Header("Toggles")]
    public Toggle fullscreenToggle;

    Resolution[] resolutions;

    void Start()
    {
        SetupQualityOptions();
        SetupResolutionOptions();
        SetupMSAOptions();
        SetupInputMethodOptions();

        sensivitySlider.value = PlayerPrefs.GetFloat("Sensitivity", 1f);
        volumeSlider.value = PlayerPrefs.GetFloat("MasterVolume", 1f);
        fullscreenToggle.isOn = Screen.fullScreen;
    }

    void SetupQualityOptions()
    {
        qualityDropdown.ClearOptions();
        // The dropdown position is passed straight to SetQualityLevel, so these labels correspond
        // to quality levels by order alone.
        qualityDropdown.AddOptions(new List<string> { "Patato", "Low", "Medium", "High", "Ultra" });

        int currentQuality = QualitySettings.GetQualityLevel();
        qualityDropdown.value = currentQuality;
    }

    void SetupResolutionOptions()
    {
        resolutionDropdown.ClearOptions();
        resolutions = Screen.resolutions;

        int currentResolutionIndex = 0;
        List<string> options = new List<string>();

        for (int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            // Only width and height are compared, so when one size has several refresh rates the
            // last matching entry wins; with no match the first entry stays selected.
            if (resolutions[i].width == Screen.currentResolution.width &&
                resolutions[i].height == Screen.currentResolution.height)
            {
                currentResolutionIndex = i;
            }
        }

        resolutionDropdown.AddOptions(options);
        resolutionDropdown.value = currentResolutionIndex;
    }

    void SetupMSAOptions()
    {
        msaDropdown.ClearOptions();
        msaDropdown.AddOptions(new List<string> { "Off", "2x", "4x", "8x" });

        int currentAA = QualitySettings.antiAliasing;
        int dropdownIndex = 0;
        // Sample counts other than 0, 2, 4 and 8 fall through and show Off.
        switch (currentAA)
        {
            case 0: dropdownIndex = 0; break;
            case 2: dropdownIndex = 1; break;
            case 4: dropdownIndex = 2; break;
            case 8: dropdownIndex = 3; break;
        }

        msaDropdown.value = dropdownIndex;
    }
    
    void SetupInputMethodOptions()
    {
        inputMethodDropdown.ClearOptions();
        inputMethodDropdown.AddOptions(new List<string> { "Keyboard & Mouse", "Gamepad" });
        inputMethodDropdown.value = PlayerPrefs.GetInt("InputMethod", 0); // 0 keyboard, 1 gamepad
    }

    public void ApplySettings()
    {
        QualitySettings.SetQualityLevel(qualityDropdown.value);

        // The dropdown index matches the array position because the options were added in array
        // order.
        Resolution selectedResolution = resolutions[resolutionDropdown.value];
        Screen.SetResolution(selectedResolution.width, selectedResolution.height, fullscreenToggle.isOn);

        int aa = 0;
        // This reverses the setup mapping: index 1 gives 2 samples and index 3 gives 8.
        switch (msaDropdown.value)
        {
            case 0: aa = 0; break;
            case 1: aa = 2; break;
            case 2: aa = 4; break;
            case 3: aa = 8; break;
        }
        QualitySettings.antiAliasing = aa;

        PlayerPrefs.SetFloat("Sensitivity", sensivitySlider.value);
        
        // Volume takes effect at once through AudioListener, while sensitivity is only saved here.
        AudioListener.volume = volumeSlider.value;
        PlayerPrefs.SetFloat("MasterVolume", volumeSlider.value);
        
        PlayerPrefs.SetInt("InputMethod", inputMethodDropdown.value);

        // Save writes the stored preferences to disk now instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();

        Debug.Log("Settings applied.");
    }
}
