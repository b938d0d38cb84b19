/*
 * Hero skill pickup: collecting it registers its type with the battle controller and destroys it,
 * since skill items are instantiated rather than pooled.
 */
using UnityEngine;

public class SkillInBattle : BaseBattleItem
{
    public HeroSkillType type;

    protected override void OnGetCollected() {
        BattleController.instance.RegisterSkill(type);
        UnityEngine.GameObject.Destroy(this.gameObject);//no pooling for skill
    }

    protected override void SelfDestroy() {
        UnityEngine.GameObject.Destroy(this.gameObject);
    }
}
