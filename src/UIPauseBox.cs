/*
 * Shows the pause dialog. Both buttons close it and resume the battle, and exit then calls
 * ExitFromPause after resuming.
 */
using UnityEngine;

public class UIPauseBox : UIBox {

    public void OnResumeClicked() {
        Close ();
        BattleController.instance.ResumeGame ();
    }

    public void OnExitClicked() {
        Close ();
        BattleController.instance.ResumeGame ();
        BattleController.instance.ExitFromPause();
    }
}
