using UnityEngine;

/// <summary>
/// Item table entry of type 0. itemPartpart picks the equip slot and atk and def are added to the
/// player when the item is worn.
/// </summary>
public class EquipArm : Equipment  {

    public int atk;
    public int def;
    public int itemPartpart;
}
