/*
 * Represents one tab button. The owning controller is injected through TabController and the tab
 * is identified by Index. A click reports that index to the controller, which then shows or hides
 * this tab's panel through Selected.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tab : MonoBehaviour 
{
    public GameObject panel;
    private int _index;
    private TabController _tabController;

    public int Index
    {
        get
        {
            return _index;
        }
        set
        {
            _index = value;
        }
    }

    public TabController TabController
    {
        set
        {
            _tabController = value;
        }
    }

    public bool Selected
    {
        set
        {
            if (null != panel)
            {
                panel.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Does nothing until a TabController has registered this tab in its Awake.
    /// </summary>
    public void OnTabSelected()
    {
        if (_tabController != null)
        {
            _tabController.SetSelectedTabIndex(_index);
        }
    }
}
