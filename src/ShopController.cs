/*
 * Tabbed shop panel. Start collects the child shops and runs their Awake or Start directly, and
 * each enable resets the view to the first tab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public Tab[] tabs;
    public AbilitiesShop[] abilitiesShops;
    public SkinsShop skinsShop;
    public int selectedTab;
    public Sprite activeTabSprite;
    public Sprite inactiveTabSprite;

    [Serializable]
    public class Tab
    {
        public GameObject panel;
        public Image button;
    }

    void Awake()
    {
    }

    public void Start()
    {
        // Passing true includes inactive children, so shops under hidden tab panels are found and
        // initialised too.
        abilitiesShops = GetComponentsInChildren<AbilitiesShop>(true);
        skinsShop = GetComponentInChildren<SkinsShop>(true);
        skinsShop.Awake();
        foreach (var abilitiesShop in abilitiesShops)
        {
            abilitiesShop.Start();
        }
    }

    void OnEnable()
    {
        SelectTab(0);
    }
    
    /// <summary>
    /// Hides every panel and sets every button inactive first, so exactly one tab ends up shown.
    /// </summary>
    public void SelectTab(int index)
    {
        foreach (var tab in tabs)
        {
            tab.panel.SetActive(false);
            tab.button.sprite = inactiveTabSprite;
        }

        tabs[index].panel.SetActive(true);
        tabs[index].button.sprite = activeTabSprite;
    }
}
