/*
 * Drives the battle HUD's stage banner and wave counter, and passes the pause button on to the
 * battle controller unless the battle tutorial is active.
 */
using UnityEngine;
using System.Collections;

public class UIBattleBasics : MonoBehaviour
{
	public GameObject stagePanel;
	public GameObject wavePanel;

	void OnEnable()
	{
		// Both panels start hidden each time the HUD is enabled; this also clears a stage banner
		// whose hide coroutine was stopped by deactivation.
		stagePanel.SetActive(false);
		wavePanel.SetActive(false);
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void ShowStageInfo()
	{
		StartCoroutine(DoShowStageInfo());
	}

	public void OnPauseClicked()
	{
		if (BattleTutor.Instance.IsInTutor)
		{
			return;
		}
		BattleController.instance.ShowPause();
    }

	IEnumerator DoShowStageInfo()
	{
		stagePanel.SetActive(true);
		stagePanel.GetComponentInChildren<UnityEngine.UI.Text>().text = "Stage " + LevelController.Instance.CurrentStage;
		yield return new WaitForSeconds(2);
		stagePanel.SetActive(false);
	}

	public void ShowWaveInfo()
	{
		wavePanel.SetActive(true);
		// Expects the current-wave Text as child 0 and the max-wave Text as child 1.
		var currentText = wavePanel.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>();
		var maxText = wavePanel.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>();
		currentText.text = MobWaveGenerator.Instance.CurrentWave.ToString();
		maxText.text = "/" + LevelController.Instance.GetMaxWave().ToString();
	}
}
