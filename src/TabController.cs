/*
 * Registers the Tab components found on tabObjects and gives each one a reference back to this
 * controller. It shows only the panels of tabs whose Index equals currIndex.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TabController : MonoBehaviour 
{
    public int currIndex = 0; 

    private List<Tab> _tabs = new List<Tab>();
    public GameObject[] tabObjects;

    /// <summary>
    /// The range check counts registered tabs, but selection matches each tab's own Index. A tab
    /// whose Index is outside 0 to count-1 can never be shown. With check set to true, asking again
    /// for the current index does nothing.
    /// </summary>
    public void SetSelectedTabIndex(int index, bool check = true)
    {
        if (index < 0 || index >= _tabs.Count) {
            return;
        }

        if (check && index == currIndex) {
            return;
        }

        currIndex = index;
        foreach (Tab tab in _tabs) {
            tab.Selected = tab.Index == currIndex;
        }
    }

    void Awake()
    {
        foreach (GameObject obj in tabObjects) {
            Tab tab = obj.GetComponent<Tab>();
            if (tab != null) {
                tab.TabController = this;
                _tabs.Add(tab);
            }
        }

        // Passing false forces this first apply, because currIndex already equals the index being
        // requested.
        SetSelectedTabIndex(currIndex,false);
    }
}
