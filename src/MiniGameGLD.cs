/*
 * A per-level generation settings asset, loaded by GameGLDData.GetMiniGameDatas, that holds counts
 * and rates for items, obstacles, treasures and gems.
 */
using UnityEngine;
using System.Collections.Generic;
using DrasaNex;
public class MiniGameGLD : ScriptableObject
{
	public int Level;
	public LevelType type;
	public int itemCount;
	public int obstacleCount;
	public float difficult;
	public int normalObstacleCount;
	public int deathObstacleCount;
	public float deathObstacleRate;
	public int treasureCount;
	public float treasureRate;
	public int gemCount;
	public List<BreakItemType> items;
}
