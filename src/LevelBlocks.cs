/*
 * Editor-creatable asset that stores a list of level block data.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class LevelBlocks : ScriptableObject
{
    public List<LevelBlockData> Blocks = new List<LevelBlockData>();     
}
