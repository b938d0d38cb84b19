/*
 * Fills an ally info panel with the ally's name, level and current damage each time it is enabled,
 * picking the hero, tower or fairy source from the type field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAllyBasics : MonoBehaviour
{
	public Text allyName;
	public Text currentDamageText;
   public Text levelText;
	public AllyType type;

	private AllyConfig _config;

	void Awake()
	{
		SetConfig();
	}

	void OnEnable()
	{
		allyName.text = type.ToString();
		int level = GetLevel();
		levelText.text = "Lv" + level.ToString();
		// The damage is cast to ulong, which drops any fraction, before it is formatted.
		float damage = -1;
		switch (type)
		{
		case AllyType.Hero:
			damage = Hero.GetHeroFinalDamage();
			break;
		case AllyType.Tower:
			damage = DamageSystem.CurrentTowerDamage;
			break;
		case AllyType.Fairy:
			damage = DamageSystem.CurrentFairyDamage;
			break;
		}
		currentDamageText.text = Helper.formatLargeNumber((ulong)damage);
	}

	int GetLevel()
	{
		User user = User.Instance;
		if (type == AllyType.Hero)
		{
			return user.HeroLevel;
		}
		else if (type == AllyType.Tower)
		{
			return user.TowerLevel;
		}
		else if (type == AllyType.Fairy)
		{
			return user.FairyLevel;
		}
		// Other ally types report level 0.
		return 0;
	}


	void SetConfig()
	{
		if (type == AllyType.Hero)
		{
			_config = Config.Get<HeroConfig>();
		}
		else if (type == AllyType.Tower)
		{
			_config = Config.Get<TowerConfig>();
		}
		else if (type == AllyType.Fairy)
		{
			_config = Config.Get<FairyConfig>();
		}
	}
}
