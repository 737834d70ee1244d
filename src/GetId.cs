/*
 * Holds the item id on a worn-equipment object, read by BagManager.
 */
using UnityEngine;

public class GetId : MonoBehaviour {

   public int id;
}
