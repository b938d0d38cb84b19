/*
 * Opens the shop box on a requested tab and records the purchase context that opened it. Diamond
 * shop items read currPaySourceVia when they start a purchase.
 */
using MTUnity;
using UnityEngine;

public class UIShopBox : UIBox
{
    public PaySourceVia currPaySourceVia;

    private TabController _tabController;

    void Awake()
    {
        _tabController = GetComponent<TabController>();
    }

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    public void Show(int tabIndex, PaySourceVia via)
    {
        Show();
        currPaySourceVia = via;
        if(_tabController != null)
        {
            // Uses the checked selection, so asking for the tab already shown changes nothing.
            _tabController.SetSelectedTabIndex(tabIndex);
        }
    }
}
