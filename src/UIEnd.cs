/*
 * Shows the end-of-battle panel. Show fills the texts from BattleController's stats before
 * activating, so the panel never appears with old values. A win shows the play and share buttons,
 * and a loss shows replay instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIEnd : MonoBehaviour {
    public Text titleText;
    public Text coinText;
    public Text diamondText;
    public Text weaponPieceText;
    public Button playButton;
    public Button shareButton;
    public Button replayButton;
    public Image chestImage;

    public void Show()
    {
        UpdateUI();
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    private void UpdateUI()
    {
        BattleController battle = BattleController.instance;
        LangConfig langConfig = Config.Get<LangConfig>();
        // The title key is chosen from the outcome and then localised through LangConfig.
        titleText.text = langConfig.Get(battle.Win ? "common.clear" : "common.fail");
        coinText.text = "x" + Helper.formatLargeNumber(battle.BattleStats.coinCollect);
        diamondText.text = "x" + battle.BattleStats.diamondCollect.ToString();
        weaponPieceText.text = "x" + Helper.formatLargeNumber(battle.BattleStats.weaponPieceCollect);
        playButton.gameObject.SetActive(battle.Win);
        shareButton.gameObject.SetActive(battle.Win);
        replayButton.gameObject.SetActive(!battle.Win);
        // The chest icon follows chestCollect from BattleStatsOnTurn, not from BattleStats.
        chestImage.gameObject.SetActive(battle.BattleStatsOnTurn.chestCollect);
    }

    public void OnPlayClicked()
    {
        int currentLevel = LevelController.Instance.CurrentLevel;
        int maxLevel = Config.Get<LevelConfig>().GetMaxLevel();
        // Take a maximum level of 10 as an example. From level 9, the battle exits and level 10 is
        // entered. From level 10, progress is saved as 11 and the game exits with the extra true
        // argument. Above 10, the game only exits.
        if (currentLevel < maxLevel)
        {
            // The current battle is exited before the next one is entered.
            BattleController.instance.ExitGame(0);
            GameController.Instance.EnterBattle(currentLevel + 1);
        }
        else
        {
            if (currentLevel == maxLevel)
            {
                User.Instance.SaveGameProgress(maxLevel + 1, 0);
            }
            BattleController.instance.ExitGame(0, true);
        }
    }

    public void OnShareClicked()
    {
        GameController.Share();
    }

    public void OnExitClicked()
    {
        BattleController.instance.ExitGame(0, true);
    }
}
