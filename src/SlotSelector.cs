/*
 * Number keys 1 to 4 pick a slot index, which activates that slot's child named Highlight and
 * tweens every slot's scale. Every physics step, the root GameManager's grappling hook, spear and
 * placement system are switched on or off to match the index.
 */
using DG.Tweening;
using UnityEngine;

public class SlotSelector : MonoBehaviour
{
    public GameObject[] slots; // 0,1,2
    public float selectedScale = 1.2f;
    public float unselectedScale = 1f;
    public float tweenDuration = 0.2f;

    private GameManager manager;
    private int currentIndex = 0;

    void Start()
    {
        // The GameManager is looked up on the hierarchy root, so this component must sit under the
        // object that carries it.
        manager = transform.root.GetComponent<GameManager>();
        UpdateSelection();
    }

    void FixedUpdate()
    {
        switch (currentIndex)
        {
            case 0:
                manager.grapplingHook.isActive = true;
                manager.placementSystem.enabled = false;
                manager.spear.enabled = false;
                break;
            case 1:
                manager.grapplingHook.isActive = false;
                manager.placementSystem.enabled = false;
                manager.spear.enabled = true;
                break;
            case 2:
                manager.grapplingHook.isActive = false;
                manager.placementSystem.enabled = true;
                manager.spear.enabled = false;
                break;
            // Index 3 leaves the tools in whatever state they last had, and SetIndex only accepts
            // it when there are at least four slots.
            case 3:
                break;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1)) SetIndex(0);
        if (Input.GetKeyDown(KeyCode.Alpha2)) SetIndex(1);
        if (Input.GetKeyDown(KeyCode.Alpha3)) SetIndex(2);
        if (Input.GetKeyDown(KeyCode.Alpha4)) SetIndex(3);
    }

    void SetIndex(int index)
    {
        // Reselecting the current slot is ignored, so its tween does not restart.
        if (index != currentIndex && index >= 0 && index < slots.Length)
        {
            currentIndex = index;
            UpdateSelection();
        }
    }

    void UpdateSelection()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            Transform highlight = slots[i].transform.Find("Highlight");
            if (highlight != null)
                highlight.gameObject.SetActive(i == currentIndex);

            slots[i].transform.DOScale(i == currentIndex ? selectedScale : unselectedScale, tweenDuration).
                SetEase(Ease.OutBack);
        }
    }
}
