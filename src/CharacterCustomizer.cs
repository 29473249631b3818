/*
 * Cycles through outfit parts per category, showing only the chosen one, and stores each
 * category's index plus a typed name in PlayerPrefs. Next, Prev and Set look a category up by name
 * and change its currentIndex; ActivateItem then enables that entry and disables the rest. Save
 * writes every index under "Char_" plus the category name, then reloads so the name display
 * catches up. Load runs at Start and reads the values back, with 0 as the default index.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using System;

public class CharacterCustomizer : MonoBehaviour
{
    /// <summary>
    /// One group of mutually exclusive parts; currentIndex is its only selection state, shared by
    /// the cycling, setting, saving and loading code.
    /// </summary>
    [System.Serializable]
    public class ItemCategory
    {
        public string categoryName; // Body, Hair, Cloth, Bag vb.
        public List<GameObject> items; // GLB modelin içindeki alt parçalar
        [HideInInspector] public int currentIndex; // Sadece tabanda depolanan şu anki index
    }

    [Header("All Outfit Categories")]
    public List<ItemCategory> allCategories = new List<ItemCategory>
    {
        new ItemCategory{ categoryName = "Body", items = new List<GameObject>() },
        new ItemCategory{ categoryName = "Hair", items = new List<GameObject>() },
        new ItemCategory{ categoryName = "Cloth", items = new List<GameObject>() },
        new ItemCategory{ categoryName = "Bag", items = new List<GameObject>() }
    };

    public TMP_InputField nameInput;
    public TextMeshProUGUI nameDisplay;

    private void Start()
    {
        LoadCustomization();
    }

    public void NextItem(string categoryName)
    {
        // Find returns the first category with this name, so a repeated name leaves later ones
        // unreachable here; an unknown name or an empty list does nothing.
        ItemCategory cat = allCategories.Find(c => c.categoryName == categoryName);
        if (cat == null || cat.items.Count == 0) return;

        cat.currentIndex = (cat.currentIndex + 1) % cat.items.Count;
        ActivateItem(cat, cat.currentIndex);
    }

    public void PrevItem(string categoryName)
    {
        ItemCategory cat = allCategories.Find(c => c.categoryName == categoryName);
        if (cat == null || cat.items.Count == 0) return;

        // Adding the count keeps the left side non-negative: with 4 items and index 0, (0 - 1 + 4)
        // % 4 = 3, wrapping to the last.
        cat.currentIndex = (cat.currentIndex - 1 + cat.items.Count) % cat.items.Count;
        ActivateItem(cat, cat.currentIndex);
    }

    private void ActivateItem(ItemCategory cat, int index)
    {
        // Null entries are skipped, and an index that matches no entry leaves all of them hidden.
        for (int i = 0; i < cat.items.Count; i++)
        {
            if (cat.items[i] != null)
            {
                cat.items[i].SetActive(i == index);
            }
        }
    }

    public void SaveCustomization()
    {
        foreach (var cat in allCategories)
        {
            PlayerPrefs.SetInt("Char_" + cat.categoryName, cat.currentIndex);
        }

        if (nameInput != null)
        {
            PlayerPrefs.SetString("Char_Name", nameInput.text);
        }

        PlayerPrefs.Save();
        Debug.Log("Karakter özelleştirmesi kaydedildi.");

        LoadCustomization();
    }

    public void LoadCustomization()
    {
        foreach (var cat in allCategories)
        {
            int savedIndex = PlayerPrefs.GetInt("Char_" + cat.categoryName, 0);
            cat.currentIndex = savedIndex;
            ActivateItem(cat, savedIndex);
        }

        if (nameInput != null)
        {
            // Kayıt edilmiş ismi basar.
            nameInput.text = PlayerPrefs.GetString("Char_Name", "");
        }

        if(nameDisplay!=null)
        {
            nameDisplay.text = PlayerPrefs.GetString("Char_Name", "");
        }

        Debug.Log("Karakter özelleştirmesi yüklendi.");
    }

    /// <summary>
    /// Belirli bir kategoride belirli index'teki kıyafeti giyer. (UI Slider'lar vb için direk uygulamak isterseniz)
    /// </summary>
    public void SetItem(string categoryName, int index)
    {
        ItemCategory cat = allCategories.Find(c => c.categoryName == categoryName);
        if (cat == null || cat.items.Count == 0) return;

        // Out-of-range input is pinned to the ends: with 4 items, 7 becomes 3 and -2 becomes 0.
        cat.currentIndex = Mathf.Clamp(index, 0, cat.items.Count - 1);
        ActivateItem(cat, cat.currentIndex);
    }
}
