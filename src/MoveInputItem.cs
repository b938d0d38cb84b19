using UnityEngine;

/// <summary>
/// One tap on the battlefield, in screen pixels. Order grows with each tap; an item that is not
/// Active stands for no tap.
/// </summary>
public struct MoveInputItem
{
    public Vector2 Position;
    public float Time;
    public int Order;
    public bool Active;
}
