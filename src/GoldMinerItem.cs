/*
 * Holds an item's good flag, its sprite and letter sequences, and its reel-slowdown divisor.
 */
using UnityEngine;
using EduUtils.Visual;

public class GoldMinerItem : MonoBehaviour
{
	public bool good;
	public ObjectSequence sprites;
	public ObjectSequence letters;

	public float speedModif = 2;	
}
