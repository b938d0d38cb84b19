using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button's click wired in the scene as Unity's inspector does it (a persistent call): the target
/// is a serialized reference, so a copy of a prefab calls its own copy of the target.
/// </summary>
public class PersistentCall : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(Call);
    }

    void Call()
    {
        MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
        m.Invoke(target, null);
    }
}
