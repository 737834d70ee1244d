/*
 * Serializable record of a character's stats, with the same fields as the string-based save entry
 * but typed as int and float.
 */
using UnityEngine;

[System.Serializable]
public class Message  {

	public int level;
	public float totalHP;
	public float currentHP;
	public float totalMP;
	public float currentMP;
	public float addPower;
	public float totalPower;
	public float addDefend;
	public float totalDefend;
	public float currentExp;
	public int money;
	public int gold;
}
