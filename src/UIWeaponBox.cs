using UnityEngine;

public class UIWeaponBox : UIBox {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }
}
