/*
 * Exposes shared object pools for food and monster objects.
 */
using UnityEngine;

using MarchingBytes;

public class SpawnManager : SingletonMono<SpawnManager> 
{
    public EasyObjectPool FoodPool;
    public EasyObjectPool MonsterPool;
}
