/// <summary>
/// Damage that lands on a target. fromAlly is true for the player's side (hero, tower, fairy and
/// skills, as DamageSystem counts them) and false for a mob's blow on other mobs.
/// </summary>
public class DamageResultData
{
    public float damageValue;
    public bool fromAlly;

    public DamageResultData(float damageValue, bool fromAlly)
    {
        this.damageValue = damageValue;
        this.fromAlly = fromAlly;
    }
}
