/*
 * Lets each networked player choose body, hair, cloth and bag variants and a display name. The
 * local player reads its saved choices from PlayerPrefs and sends them once to the server through
 * a command. The server writes them into SyncVars, and Mirror runs the matching hook when a value
 * changes. Each hook shows only the chosen item in the named category or sets the name label.
 */
using UnityEngine;
using Mirror;
using System.Collections.Generic;
using TMPro;

public class NetworkCharacterCustomizer : NetworkBehaviour
{
    [System.Serializable]
    public class ItemCategory
    {
        public string categoryName; public List<GameObject> items;
    }

    [Header("Karakterin Kategori Listesi")]
    public List<ItemCategory> allCategories = new List<ItemCategory>();

    [SyncVar(hook = nameof(OnBodyIndexChanged))] int bodyIndex;
    [SyncVar(hook = nameof(OnHairIndexChanged))] int hairIndex;
    [SyncVar(hook = nameof(OnClothIndexChanged))] int clothIndex;
    [SyncVar(hook = nameof(OnBagIndexChanged))] int bagIndex;

    public TextMeshProUGUI nameText; // Inspector'dan ata

    [SyncVar(hook = nameof(OnNameChanged))]
    string playerName;

    public override void OnStartLocalPlayer()
    {
        // These locals shadow the SyncVar fields of the same names, so reading PlayerPrefs here
        // leaves the fields untouched; only the command sets them.
        int bodyIndex = PlayerPrefs.GetInt("Char_Body", 0);
        int hairIndex = PlayerPrefs.GetInt("Char_Hair", 0);
        int clothIndex = PlayerPrefs.GetInt("Char_Cloth", 0);
        int bagIndex = PlayerPrefs.GetInt("Char_Bag", 0);
        string playerName = PlayerPrefs.GetString("Char_Name", "Player");

        CmdSendCustomization(bodyIndex, hairIndex, clothIndex, bagIndex, playerName);
    }

    [Command]
    void CmdSendCustomization(int body, int hair, int cloth, int bag, string name)
    {
        bodyIndex = body; hairIndex = hair; clothIndex = cloth; bagIndex = bag; playerName = name;
    }

    void OnNameChanged(string _, string newName)
    {
        if (nameText != null)
            nameText.text = newName;
    }

    // --- Hook Fonksiyonları ---
    void OnBodyIndexChanged(int _, int newIndex) => ApplyIndex("Body", newIndex);
    void OnHairIndexChanged(int _, int newIndex) => ApplyIndex("Hair", newIndex);
    void OnClothIndexChanged(int _, int newIndex) => ApplyIndex("Cloth", newIndex);
    void OnBagIndexChanged(int _, int newIndex) => ApplyIndex("Bag", newIndex);

    void ApplyIndex(string categoryName, int index)
    {
        var category = allCategories.Find(c => c.categoryName == categoryName);
        // A category name that is missing from allCategories, or a category with an empty list,
        // leaves every item as it was.
        if (category == null || category.items.Count == 0) return;
        
        // An index outside the list turns every item off, e.g. index 5 with three items activates
        // none.
        for (int i = 0; i < category.items.Count; i++)
        {
            if (category.items[i] != null)
                category.items[i].SetActive(i == index);
        }
    }
}
