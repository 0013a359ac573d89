/*
 * Global tuning values: caps and regeneration settings for food and points, an interstitial
 * interval, and experience and base HP lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameConfigDataHolder
{
	public int foodMax = 10;
	public int foodUp = 1;
	public float foodUpCycle = 180f;

	public int pointMax = 10;
	public float pointUp = 0.5f;
	public int currentPoint = 5;

	public float interstitialCycleTime = 480f;

	public List<int> exp = new List<int>();

	public List<int> baseHP = new List<int>();
}
