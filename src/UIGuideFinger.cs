/*
 * Places a single click animation just below a given point. The animation is created under this
 * object on the first call and moved on later calls.
 */
using UnityEngine;

public class UIGuideFinger : MonoBehaviour
{
    public GameObject clickAnimPrefab;

    private GameObject _clickAnim;

    public void Show(Vector3 pos)
    {
        // Shifts the point down by 0.7 units and uses this object's z, so the animation sits at
        // the guide's depth.
        pos.y -= 0.7f;
        pos.z = transform.position.z;
        Debug.Log("asdasdasdsadasddadad\t\t\t\t\t\tz=" + transform.position.z);
        if (_clickAnim == null)
        {
            _clickAnim = Instantiate(clickAnimPrefab, pos, Quaternion.identity);
            _clickAnim.transform.SetParent(transform);
        }
        else
        {
            _clickAnim.transform.position = pos;   
        }

    }
}
