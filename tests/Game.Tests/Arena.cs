using System.Linq;
using UnityEngine;

/// <summary>Places units and food in a round the way the game's own spawns do.</summary>
public static class Arena
{
    public static StageManager Stage => StageManager.Instance;
    public static UnitCharacter Character => StageManager.Instance.Character;

    /// <summary>A round started with `start`, its Hide over, nothing else in the arena (the pool keeps no opponent); the character at the origin.</summary>
    public static void StartAlone(int seed = 1)
    {
        TestGame.StartGame(seed);
        TestGame.Run("start");
        ClearMonsters();
        ClearFood();
        Character.position = Vector3.zero;
        Engine.Run(3.2f);
    }

    public static void ClearMonsters()
    {
        Stage.MaxMonster = 0;
        foreach (var m in Stage.UnitList.OfType<UnitMonster>().ToArray())
        {
            m.Discus.ResetDiscus();
            Object.Destroy(m.gameObject);
            Stage.UnitList.Remove(m);
        }
    }

    public static void ClearFood()
    {
        Stage.MaxFood = 0;
        foreach (var f in Stage.FoodList) SpawnManager.Instance.FoodPool.Despawn(f.gameObject);
        Stage.FoodList.Clear();
    }

    /// <summary>Lets the StageManager spawn one monster, then moves it and sets its score; hidden unless told otherwise.</summary>
    public static UnitMonster AddMonster(Vector2 position, int score, bool hidden = false)
    {
        var before = Stage.UnitList.ToArray();
        Stage.MaxMonster = Stage.UnitList.Count + 1;
        Engine.Frame();
        Stage.MaxMonster = 0;
        Stage.CancelInvoke("CmdGenerateOneMonster");
        var monster = (UnitMonster)Stage.UnitList.First(u => !before.Contains(u));
        monster.position = position;
        monster.CurScore = score;
        if (!hidden) { monster.SetState(StateID.Idle); Engine.Frame(); monster.position = position; }
        return monster;
    }

    /// <summary>Lets the StageManager spawn one food, then moves it.</summary>
    public static Food AddFood(Vector2 position)
    {
        Stage.MaxFood = Stage.FoodList.Count + 1;
        Engine.Frame();
        Stage.MaxFood = 0;
        Stage.CancelInvoke("CmdGenerateOneFood");
        var food = Stage.FoodList.Last();
        food.transform.position = position;
        return food;
    }
}
