/*
 * Debug menu tied to the MTCheat authorization service. The entry button follows the authorization
 * state. The public methods are button handlers that grant currency, toggle the battle cooldown
 * display, wipe local data or switch the server time source. Awake registers this object as a
 * listener and passes the tracker id as the cheat user id.
 */
using UnityEngine;
using MTUnity;

public class Cheat : MonoBehaviour, MTCheatListener
{
    public GameObject enterButton;
    public GameObject cheatBox;

    void MTCheatListener.OnAuthorChanged(bool authorized)
    {
        Debug.Log("Cheat\tOnAuthorChanged\tauthorized=" + authorized);

        // Any change of authorization closes the open cheat box.
        cheatBox.SetActive(false);
        enterButton.SetActive(authorized);
    }

    void Awake()
    {
        MTCheat.Instance.AddListener(this);
        MTCheat.Instance.UserId = Tracker.Instance.TrackId;
    }

    public void ShowCheat()
    {
        enterButton.SetActive(false);
        cheatBox.SetActive(true);
    }

    public void CloseCheat()
    {
        enterButton.SetActive(true);
        cheatBox.SetActive(false);
    }

    public void AddCoin()
    {
        var user = User.Instance;
        user.GetAwardsWithCheckNoticeBox(
            new SystemItem(SystemItemType.Coin, Config.Get<HeroConfig>().GetLevelInfo(user.HeroLevel).cost),
            GotGoodsSourceVia.Cheat
        );
    }

    public void AddDiamond()
    {
        User.Instance.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Diamond, 999), GotGoodsSourceVia.Cheat);
    }

    public void AddHeart()
    {
        User.Instance.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.Heart, 3), GotGoodsSourceVia.Cheat);
    }

    public void AddPiece()
    {
        User.Instance.GetAwardsWithCheckNoticeBox(new SystemItem(SystemItemType.WeaponPiece, 9999), GotGoodsSourceVia.Cheat);
    }

    public void ShowBattleCD()
    {
        BattleItemGenerator instance = BattleItemGenerator.Instance;
        // Does nothing when no BattleItemGenerator instance exists.
        if (instance != null)
            instance.ShowBattleCD = !instance.ShowBattleCD;
    }

    public void ResetData()
    {
        // Deletes the game save and the cheat service's own local file, then quits the
        // application.
        SaveLoad.DeleteLocalDataFile();
        MTCheat.Instance.DeleteLocalDataFile();
        Application.Quit();
    }

    public void UseCheatServerTime()
    {
        // Both server time methods only swap the URL that ServerTime reads from; they fetch
        // nothing themselves.
        ServerTime.Instance.ServerURL = "http://test-server.example:8085/time";
    }

    public void UseNormalServerTime()
    {
        ServerTime.Instance.ServerURL = "https://api-server.example/time";
    }
}
