/*
 * Runs a round on a rectangular board. OnEnter reads the panel's bounds and starts spawning food
 * and monsters at random spots inside them. OnStage places the player's Character, OnEnd removes
 * it, and OnSaveCharacterData stores its results. Update keeps the food and unit counts topped up
 * to MaxFood and MaxMonster through one-second repeating invokes. UnitList holds the Character and
 * all monsters together, and GetRankUnit sorts it by score whenever it runs, so list position
 * serves as rank for the query helpers and for the scoreboards refreshed each second.
 */
using DG.Tweening;
using GameDataEditor;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;


public class StageManager : SingletonMono<StageManager>
{
    /// <summary>
    /// SortUnit reorders this list in place, so its indices are ranks only right after a sort.
    /// </summary>
    public List<BaseUnit> UnitList = new List<BaseUnit>();
    /// <summary>
    /// Kept in spawn order, so index 0 is the oldest food and CmdGenerateForceFood evicts it first.
    /// </summary>
    public List<Food> FoodList = new List<Food>();

    public SpriteRenderer panel;
    public UnitCharacter Character;
    /// <summary>
    /// Unit that currently shows the leader's sub arrow, kept so the arrow can be turned off when
    /// the lead changes.
    /// </summary>
    BaseUnit FirstUnit;
    public int MaxFood;
    public int MaxMonster;

    public float MoveSpeed;
    public float BoosterSpeed;
    /// <summary>
    /// OnEnter overwrites these four from the panel's world bounds, and GetRandomPosition relies on
    /// that having happened.
    /// </summary>
    public float posMinX;
    public float posMinY;
    public float posMaxX;
    public float posMaxY;

    public void OnEnter()
    {
        posMinX = panel.bounds.min.x;
        posMinY = panel.bounds.min.y;
        posMaxX = panel.bounds.max.x;
        posMaxY = panel.bounds.max.y;

        // The bounds must be read before these spawns, because both place objects with
        // GetRandomPosition.
        CmdGenerateFood();
        CmdGenerateMonster();
    }

    private void UV()
    {
        panel.material.mainTextureOffset += Vector2.right * 0.5f;
    }

    public void OnStage()
    {
        Character.gameObject.SetActive(true);
        UnitList.Add(Character);
        // The Character joins UnitList so it is ranked in the same list as the monsters.
        Character.position = GetRandomPosition();
        Character.OnEnter();
        Character.OnSetCamera();

        if (GameManager.Instance.IsBigStart == true)
        {
            Character.CurScore = GameManager.Instance.VideoAdsEndScore;
        }
        else
        {
            Character.CurScore = 0;
        }

        Character.NickName = GameManager.UserData.NickName;
        Character.Discus.SetSkin(GameManager.UserData.equipSkin);
        // Starts the leader and scoreboard refresh, first after one second and then every second,
        // until OnEnd cancels it.
        InvokeRepeating("OnRenewalUnitRank", 1f, 1f);
    }
    public void OnLobby()
    {
    }

    public void OnEnd()
    {
        Camera.main.transform.parent = transform.root;
        Character.gameObject.SetActive(false);
        UnitList.Remove(Character);
        // Spawning from Update keeps running after this; only the rank refresh stops.
        CancelInvoke("OnRenewalUnitRank");
    }

    public void OnSaveCharacterData()
    {
        GameManager.UserData.lastScore = Character.CurScore;
        GameManager.UserData.lastKill = Character.Kill;
        // Bests only rise, so a round with a lower score or fewer kills leaves them unchanged.
        if (GameManager.UserData.bestScore < GameManager.UserData.lastScore)
        {
            GameManager.UserData.bestScore = GameManager.UserData.lastScore;
        }
        if (GameManager.UserData.bestKill < GameManager.UserData.lastKill)
        {
            GameManager.UserData.bestKill = GameManager.UserData.lastKill;
        }

        GameManager.GameData.SaveData();
    }

    /// <summary>
    /// Runs every frame. While below the cap it starts the one-a-second spawn unless it is already
    /// running; while at or above the cap it cancels the schedule.
    /// </summary>
    void Update()
    {
        if (CanGeneraterFood(MaxFood) == false)
        {
            CancelInvoke("CmdGenerateOneFood");
        }
        else if (IsInvoking("CmdGenerateOneFood") == false)
        {
            InvokeRepeating("CmdGenerateOneFood", 0f, 1f);
        }

        // UnitList also holds the Character while it is on stage, so the player counts toward this
        // cap: with MaxMonster 10 and the player present, Update keeps at most 9 monsters.
        if (CanGeneraterMonster(MaxMonster) == false)
        {
            CancelInvoke("CmdGenerateOneMonster");
        }
        else if (IsInvoking("CmdGenerateOneMonster") == false)
        {
            InvokeRepeating("CmdGenerateOneMonster", 0f, 1f);
        }
    }

    void CmdGenerateFood()
    {
        InvokeRepeating("CmdGenerateOneFood", 0f, 1f);
    }
    /// <summary>
    /// A failed spawn or a missing Food component simply returns, and the next repeat tries again.
    /// </summary>
    void CmdGenerateOneFood()
    {
        var obj = SpawnManager.Instance.FoodPool.Spawn("Food", GetRandomPosition(), Quaternion.identity);
        if (obj == null)
            return;

        Food food = obj.GetComponent<Food>();
        if (food == null)
            return;

        food.OnEnter();

        FoodList.Add(food);
    }
    public void CmdGenerateForceFood(Vector2 position, Vector2 direction, int count)
    {
        // Makes room so the total stays within MaxFood: with 48 food, count 5 and MaxFood 50,
        // removeCount is 3 and the three oldest foods are despawned.
        var removeCount = FoodList.Count + count - MaxFood;
        if (removeCount > 0)
        {
            for (int i = 0; i < removeCount; i++)
            {
                // Before each eviction, index 0 is checked with Util.OutOfRange, and the eviction
                // is skipped when that check flags it.
                if (Util.OutOfRange(0, FoodList) == false)
                {
                    SpawnManager.Instance.FoodPool.Despawn(FoodList[0].gameObject);
                    FoodList.Remove(FoodList[0]);
                }
            }
        }

        for (int i = 0; i < count; i++)
        {
            var obj = SpawnManager.Instance.FoodPool.Spawn("Food", position, Quaternion.identity);
            // The whole burst stops at the first failed spawn, and any food already placed stays.
            if (obj == null)
                return;

            Food food = obj.GetComponent<Food>();
            if (food == null)
                return;

            food.OnEnter();
            // Every food in one burst starts at the same position and is pushed in the same
            // direction.
            food.MoveForce(direction);

            FoodList.Add(food);
        }
    }

    public void CmdGenerateMonster()
    {
        // Fills monsters up front instead of waiting for Update's one-per-second spawning. It
        // stops early when Util.OutOfRange flags the unit count against MaxMonster or when a spawn
        // fails.
        for (int i = 0; i < MaxMonster; i++)
        {
            if (Util.OutOfRange(UnitList.Count, MaxMonster) == true)
            {
                break;
            }

            UnitMonster monster = CmdGenerateOneMonster();
            if (monster == null)
            {
                break;
            }

            // The rank is the Character's position in UnitList, which is 0 when it is absent and
            // reflects scores only as of the last sort.
            var rank = GetUnitRank(Character);
            // When the player is first or second, each monster starts at the full
            // MaximumScoreVariation. Otherwise it gets a random value up to that, truncated by the
            // cast, so 37.8 becomes 37.
            if (rank != 0 && rank <= 2)
            {
                monster.CurScore = (int)GameManager.Instance.MaximumScoreVariation;
            }
            else
            {
                monster.CurScore = (int)Random.Range(0.0f, GameManager.Instance.MaximumScoreVariation);
            }
            // The score set here replaces the one CmdGenerateOneMonster assigned, while monsters
            // spawned from Update keep that earlier score.
            monster.SetState(StateID.Idle);
        }
    }

    UnitMonster CmdGenerateOneMonster()
    {
        var obj = SpawnManager.Instance.MonsterPool.Spawn("Monster", GetRandomPosition(), Quaternion.identity);
        if (obj == null)
            return null;

        UnitMonster monster = obj.GetComponent<UnitMonster>();
        if (monster == null)
            return null;

        monster.OnEnter();
        monster.NickName = GDEDataManager.GetRandom<GDENickNameData>().NickName;
        // The integer overload of Random.Range excludes the upper bound, so scores run from 0 to
        // VideoAdsEndScore minus one.
        monster.CurScore = Random.Range(0, GameManager.Instance.VideoAdsEndScore);
        monster.Discus.SetSkin(GDEDataManager.GetRandom<GDESkinData>().spriteName);
        // Adding the monster to UnitList makes it count toward the cap and take part in the
        // ranking.
        UnitList.Add(monster);
        return monster;
    }

    bool CanGeneraterFood(int value)
    {
        if (FoodList.Count < value)
        {
            return true;
        }
        return false;
    }

    bool CanGeneraterMonster(int value)
    {
        if (UnitList.Count < value)
        {
            return true;
        }
        return false;
    }

    public Vector2 GetRandomPosition()
    {
        // Picks a point uniformly over the panel rectangle captured in OnEnter.
        return new Vector2(Random.Range(posMinX, posMaxX), Random.Range(posMinY, posMaxY));
    }

    #region Get functions
    public BaseUnit GetNearestUnit(BaseUnit unit)
    {
        return GetNearestUnit<BaseUnit>(unit, UnitList);
    }
    /// <summary>
    /// Scans the list linearly by world distance and returns null when it holds no unit other than
    /// the query unit.
    /// </summary>
    public T GetNearestUnit<T>(T unit, List<T> unitList) where T : Component
    {
        T nearestUnit = null;
        float nearestDistance = float.MaxValue;

        for (int i = 0; i < unitList.Count; i++)
        {
            // Only the query unit itself is skipped.
            if (unitList[i] == unit)
                continue;

            float currDistance = Vector3.Distance(unitList[i].transform.position, unit.transform.position);
            if (currDistance < nearestDistance)
            {
                nearestDistance = currDistance;
                nearestUnit = unitList[i];
            }
        }

        return nearestUnit;
    }

    /// <summary>
    /// Scans the cast hits in array order. The first hit within 5 that carries a BaseUnit wins at
    /// once, even if a closer unit comes later in the array. Other hits nearer than 0.3 are
    /// skipped, and the rest compete by distance. For example, food at 0.2, then food at 1.0, then
    /// a unit at 4.0 returns the unit; without that unit, the result is the food at 1.0.
    /// </summary>
    public Transform GetNearestUnit(BaseUnit unit, RaycastHit2D[] hits)
    {
        Transform nearestUnit = null;
        float nearestDistance = float.MaxValue;

        for (int i = 0; i < hits.Length; i++)
        {
            // The caster's own transform is ignored.
            if (hits[i].transform == unit.transform)
                continue;

            float currDistance = Vector3.Distance(hits[i].transform.position, unit.transform.position);
            // 몬스터보다 우선순위를 높이기 위해
            if (currDistance < 5f)
            {
                var currUnit = hits[i].transform.GetComponent<BaseUnit>();
                if (currUnit != null)
                {
                    nearestUnit = hits[i].transform;
                    break;
                }
            }

            if (currDistance < 0.3f)
            {
                // 0.3f보다 가까우면 먹는데 우선순위 높이기 위해.
                continue;
            }

            if (currDistance < nearestDistance)
            {
                nearestDistance = currDistance;
                nearestUnit = hits[i].transform;
            }
        }

        if (nearestUnit == null)
            return null;

        return nearestUnit;
    }

    /// <summary>
    /// Ranks are 1-based, so rank 1 reads index 0 after sorting, and null is returned before any
    /// sort when Util.OutOfRange rejects index rank minus one.
    /// </summary>
    public BaseUnit GetRankUnit(int rank)
    {
        if (Util.OutOfRange(rank - 1, UnitList))
        {
            return null;
        }

        // Sorting changes UnitList itself, so every reader that goes by index sees the new order.
        SortUnit();

        return UnitList[rank - 1];
    }

    public int GetRankUnitScore(int rank)
    {
        var rankUnit = GetRankUnit(rank);
        if (rankUnit == null)
        {
            return 0;
        }

        return rankUnit.CurScore;
    }
    public BaseUnit GetBestUnit()
    {
        return GetRankUnit(1);
    }

    /// <summary>
    /// Returns the 1-based position in the current order; FindIndex gives -1 for a missing unit, so
    /// the result is then 0.
    /// </summary>
    public int GetUnitRank(BaseUnit unit)
    {
        return UnitList.FindIndex(u => u == unit) + 1;
    }

    public void SortUnit()
    {
        // Comparing b to a orders scores from high to low. List.Sort is not stable, so tied units
        // may swap places between sorts.
        UnitList.Sort(delegate (BaseUnit a, BaseUnit b)
        {
            return b.CurScore.CompareTo(a.curScore);
        });
    }
    #endregion

    public void OnRenewalUnitRank()
    {
        // GetBestUnit sorts UnitList first, and the scoreboard refreshes below rely on that to
        // list units in rank order.
        var unit = GetBestUnit();
        if (unit != null)
        {
            if (FirstUnit != null)
            {
                // Clears the arrow on the previous leader before setting it, even when the leader
                // has not changed.
                FirstUnit.SetSubArrowActive(false);
            }
            FirstUnit = unit;
            FirstUnit.SetSubArrowActive(true);
        }

        UIManager.Instance.OnRenewalScoreBoard();
        UIManager.Instance.OnRenewalMyScoreBoard();
    }
}
