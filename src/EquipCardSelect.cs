using UnityEngine;

public class EquipCardSelect {
    public EquipCard card;
    public bool selected;
    public bool locked;

    /// <summary>
    /// card : 装备
    /// seleceted : 是否选中
    /// locked : 是否锁定
    /// </summary>
    /// <param name="card"></param>
    public EquipCardSelect(EquipCard card){
        // New wrappers always start unselected and unlocked.
        this.card = card;
		selected = false ;
		locked = false ;
    }
}
