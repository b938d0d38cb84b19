using MTUnity;
using UnityEngine;
using UnityEngine.UI;

//UI绑定
//1.property
//2.UIDataProp
[RequireComponent(typeof(Text))]
public class UIBinding : MonoBehaviour
{
	//属性
    public UIDataProp property;
	//显示文本
    protected Text _text;
	// Use this for initialization
	void Start ()
	{
        _text = GetComponent<Text>();
        UIData.AddListener(property, OnPropChange);
        UpdateProperty();
	}
	
	void UpdateProperty()
	{
        // The property is looked up on User by the enum name, so each UIDataProp used here needs a
        // User property with the same name.
        var value = User.Instance.GetType().GetProperty(property.ToString()).GetValue(User.Instance, null);
        OnPropChange(value);
	}

    public virtual void OnPropChange(object value)
    {
        _text.text = GetDisplayValue(value);
    }

    string GetDisplayValue(object value)
    {
        //若属性是diamond或weaponPieces类型,则格式化为大数字字符串并显示
        if (property == UIDataProp.Diamond || property == UIDataProp.WeaponPieces)
        {
            // Diamond is an int and WeaponPieces a ulong, so the value is converted, not unboxed.
            return Helper.formatLargeNumber(System.Convert.ToUInt64(value));
        }
        
        return value.ToString();
    }

    void OnDestroy()
    {
        UIData.RemoveListener(property, OnPropChange);
    }

}
