/*
 * Tags an equip-slot object with the slot number that WearEquipment compares against itemPartpart.
 */
using UnityEngine;

/*创建背包格子
 */
public class Cell : MonoBehaviour
{
    public int part;
    void Start()
    {

    }

    void Update()
    {

    }
}
