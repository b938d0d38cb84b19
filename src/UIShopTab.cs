/*
 * Builds one shop tab. Awake gives the Tab component this tab's index and loads the matching shop
 * tab config. Start labels the tab from localization and spawns one prefab per shop entry. Rows
 * are stacked using the gap between two marker objects. Each row receives its index and entry
 * through UIShopItem before being parented to the scroll content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIShopTab : MonoBehaviour
{

    public int tabIndex = 0;
    public Text tabButtonText;
    public Text tabTitle;
    public GameObject scrollContent;
    public GameObject scrollBasePosition0;
    public GameObject scrollBasePosition1;
    public GameObject[] itemPerfabs;

    private ShopTab _shopTab;
    private List<GameObject> _items = new List<GameObject>();
    void Awake()
    {
        Tab tab = transform.GetComponent<Tab>();
        if (tab != null)
        {
            // Setting Index here lets the TabController match this tab to its current selection.
            tab.Index = tabIndex;
        }
        
        _shopTab = Config.Get<ShopConfig>().GetShopTab(tabIndex);

    }

    void Start()
    {
        
        UpdateUI();
        UpdateList();
    }

    void UpdateUI()
    {
        LangConfig langConfig = Config.Get<LangConfig>();
        tabButtonText.text = langConfig.Get("shop.tab.text." + tabIndex);
        tabTitle.text = langConfig.Get("shop.tab.title." + tabIndex);
    }

    void UpdateList()
    {
        foreach (GameObject item in _items)
        {
            Destroy(item);
        }

        if (_shopTab != null)
        {
            Vector3 pos = scrollBasePosition0.transform.localPosition;
            // The gap between the two markers sets the row step: markers at y 0 and -150 put row 2
            // at y -300.
            float height = scrollBasePosition1.transform.localPosition.y - pos.y;
            for (int i = 0; i < _shopTab.items.Count; i++)
            {
                Vector3 itemPos = pos;
                itemPos.y += height * i;
                
                // The entry's type picks the prefab, so itemPerfabs must be ordered by shop item
                // type.
                GameObject item = Instantiate(itemPerfabs[_shopTab.items[i].type], itemPos, Quaternion.identity);
                UIShopItem uiShopItem = item.GetComponent<UIShopItem>();
                if (uiShopItem != null)
                {
                    uiShopItem.index = i;
                    uiShopItem.itemInfo = _shopTab.items[i];
                }
                
                // Because worldPositionStays is false, the position given to Instantiate becomes
                // the local position inside the scroll content.
                item.transform.SetParent(scrollContent.transform,false);
            }   
        }
    }

}
