/*
 * Plays rounds through the TestGame commands and the Arena helpers, advancing time with Engine.Run
 * or single Engine.Frame steps. It checks movement, the disc, eating, kills, monster behaviour,
 * the end screen and ads. Most tests start from Arena.StartAlone: the character is idle at the
 * origin, with no monsters or food and both caps at zero, and each test adds only the units and
 * food it needs. The expected numbers follow the rules the tests rely on: food is worth 10, a
 * killer takes a share of the victim's score, and a death drops food by score.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RoundTests
{
    static UnitCharacter Character => Arena.Character;
    static UIStage StageUI => UIManager.Instance.Stage;

    [Fact]
    public void StartPutsTheCharacterInHideWithTheCameraUntilItTurnsIdle()
    {
        TestGame.StartGame();
        TestGame.Run("name Ace", "start");
        Assert.True(Character.gameObject.activeSelf);
        Assert.Equal(0, Character.CurScore);
        Assert.Equal("Ace", Character.textMesh.text);
        Assert.Equal("skin1", Character.Discus.SpriteRenderer.sprite.name);
        Assert.Equal(StateID.Hide, Character.CurrentStateID());
        Assert.Equal(LayerMask.NameToLayer("UnitHide"), Character.gameObject.layer);
        // During the round the camera is parented to the character, so it follows it.
        Assert.Same(Character.transform, Camera.main.transform.parent);

        // Hide ends before 3.1 seconds, leaving the character Idle.
        Engine.Run(3.1f);
        Assert.Equal(StateID.Idle, Character.CurrentStateID());
    }

    [Fact]
    public void TheStickSteersAndTheBoosterSpeedsUpWhileTheGaugeLasts()
    {
        Arena.StartAlone();
        // A 100-pixel drag to the right of the touch point steers along +x; one second covers
        // about 3 units, so the base speed is near 3 per second.
        TestGame.Run("touch 360 640", "drag 460 640");
        Engine.Run(1);
        Assert.Equal(StateID.Move, Character.CurrentStateID());
        Assert.InRange(Character.position.x, 2.8f, 3.2f);
        // Heading along +x shows as a bone rotation of 270 degrees about z.
        Assert.Equal(270f, Character.rotateBone.localEulerAngles.z, 1);

        TestGame.Run("boost on");
        float x = Character.position.x;
        Engine.Run(1);
        // The booster about doubles the distance per second, from about 3 to about 6.
        Assert.InRange(Character.position.x - x, 5.6f, 6.4f);
        // One second of boost uses between 10 and 20 percent of the gauge.
        Assert.InRange(StageUI.SliderBooster.value, 0.8f, 0.9f);
        Engine.Run(4);
        // Four more seconds carry the character to the arena's edge, where x is clamped to
        // posMaxX.
        Assert.Equal(Arena.Stage.posMaxX, Character.position.x);

        TestGame.Run("boost off", "release");
        float y = Character.position.y;
        Engine.Run(1);
        // With the stick released and boost off the character stops, so y is unchanged, and it
        // returns to Idle.
        Assert.Equal(y, Character.position.y);
        Assert.Equal(StateID.Idle, Character.CurrentStateID());
    }

    [Fact]
    public void ThrowSendsTheDiscOutAndBackAndASecondThrowCallsItBack()
    {
        Arena.StartAlone();
        // Facing +x lets the disc's path be measured along x alone.
        Character.rotateBone.localRotation = Quaternion.Euler(0, 0, 270);
        TestGame.Run("throw");
        Assert.Equal(DiscusState.Throwing, Character.Discus.State);
        // The stage's disc button shows the pull icon while the disc is out and the crosshair once
        // it is back.
        Assert.Equal("pull", StageUI.ImageDiscus.sprite.name);
        float far = 0;
        // Tracks the furthest x of the glow over 45 frames, enough for the disc to go out and
        // return.
        for (int i = 0; i < 45; i++) { Engine.Frame(); far = Mathf.Max(far, Character.Discus.SpriteGlow.transform.position.x); }
        Assert.InRange(far, 4f, 4.7f);
        Assert.Equal(DiscusState.None, Character.Discus.State);
        Assert.Equal("iconmonstr-crosshair", StageUI.ImageDiscus.sprite.name);
        Assert.Equal(Character.Discus.transform.position, Character.Discus.SpriteGlow.transform.position);

        TestGame.Run("throw");
        Engine.Run(0.1f);
        // A throw while the disc is out calls it back, switching it to Pulling; it is home within
        // a second.
        TestGame.Run("throw");
        Assert.Equal(DiscusState.Pulling, Character.Discus.State);
        Engine.Run(1);
        Assert.Equal(DiscusState.None, Character.Discus.State);
    }

    [Fact]
    public void FoodInTheFollowColiderIsPulledInAndEatenAndTheArenaRefills()
    {
        Arena.StartAlone();
        Character.position = new Vector3(1, 1, 0);
        Character.CurScore = 300;
        float size = Character.Discus.DiscusSize.x;
        var food = Arena.AddFood(new Vector2(2.2f, 1));
        // An opponent, held still, spawns where food already lies 1.2 from it, and pulls it in as well.
        var near = Arena.AddFood(Vector2.zero);
        Arena.Stage.MoveSpeed = 0;
        // Seeding with 3 before asking for a position and again before the spawn makes the spawn
        // draw the same values, so the opponent lands at spawn with the food 1.2 to its right.
        Random.InitState(3);
        Vector2 spawn = Arena.Stage.GetRandomPosition();
        near.transform.position = spawn + new Vector2(1.2f, 0);
        Random.InitState(3);
        var monster = Arena.AddMonster(spawn, 0, hidden: true);
        Engine.Run(1);
        // The character eats food worth 10 (300 to 310) and the opponent eats its near food, going
        // from 0 to 10. Eating also grows the disc and widens the camera's field of view past 40.
        Assert.Equal(310, Character.CurScore);
        Assert.Equal(10, monster.CurScore);
        Assert.True(Character.Discus.DiscusSize.x > size);
        Assert.False(food.gameObject.activeSelf);
        Assert.True(Camera.main.fieldOfView > 40);

        // Below the cap one food comes each second, from the first frame.
        Arena.Stage.MaxFood = 20;
        Engine.Run(2.5f);
        // New food arrives at 0, 1 and 2 seconds, giving three within 2.5 seconds.
        Assert.Equal(3, Arena.Stage.FoodList.Count);
    }

    [Fact]
    public void TheDiscKillsAMonsterThatDropsFoodAndIsReplaced()
    {
        Arena.StartAlone();
        // The disc's default throw direction must reach this monster, 2.5 above the origin; the
        // loop below allows up to 15 frames for the hit.
        var monster = Arena.AddMonster(new Vector2(0, 2.5f), 400);
        TestGame.Run("throw");
        for (int i = 0; i < 15 && Character.Kill == 0; i++) Engine.Frame();
        Assert.Equal(1, Character.Kill);
        // After a hit the disc is already on its way back.
        Assert.Equal(DiscusState.Pulling, Character.Discus.State);
        Engine.Run(0.5f);
        // The character, starting at 0, gains 100 from a victim with 400: a quarter.
        Assert.Equal(100, Character.CurScore);
        Assert.False(monster.gameObject.activeSelf);
        Assert.Equal(4, Arena.Stage.FoodList.Count);
        // The 4 food dropped for a score of 400 all lie at or above the victim's height, or at
        // most 0.1 below it.
        Assert.True(Arena.Stage.FoodList.All(f => f.transform.position.y > 2.5f - 0.1f));
        Arena.Stage.MaxMonster = 4;
        Engine.Run(1.5f);
        // The count includes the character, which ClearMonsters leaves in the list, so two
        // monsters spawned within 1.5 seconds.
        Assert.Equal(3, Arena.Stage.UnitList.Count);
    }

    [Fact]
    public void AMonsterHidesThenHuntsFoodAndFleesAUnitThatComesClose()
    {
        Arena.StartAlone();
        var monster = Arena.AddMonster(new Vector2(-8, -8), 50, hidden: true);
        // A hidden unit sits on the UnitHide layer and moves to Unit when Hide ends, here within
        // 3.1 seconds.
        Assert.Equal(LayerMask.NameToLayer("UnitHide"), monster.gameObject.layer);
        Engine.Run(3.1f);
        Assert.Equal(LayerMask.NameToLayer("Unit"), monster.gameObject.layer);

        Arena.AddFood(new Vector2(-5, -8));
        Engine.Run(2);
        // Food 3 units away is found and eaten within 2 seconds: 50 + 10.
        Assert.Equal(60, monster.CurScore);

        Character.position = monster.position + new Vector3(1.6f, 0, 0);
        // With its target cleared and a unit only 1.6 away, within 0.2 seconds the monster is in
        // Escape and has moved left, away from the character.
        monster.TargetTransform = null;
        Engine.Run(0.2f);
        Assert.Equal(StateID.Escape, monster.CurrentStateID());
        Assert.True(monster.position.x < Character.position.x - 1.6f);
    }

    [Fact]
    public void AMonsterAttacksAndItsDiscKillsTheCharacter()
    {
        Arena.StartAlone();
        var monster = Arena.AddMonster(new Vector2(0, -3f), 50);
        var states = new System.Collections.Generic.HashSet<StateID>();
        // Steps up to 150 frames, stopping as soon as the character is deactivated, and collects
        // every state the monster passed through.
        for (int i = 0; i < 150 && Character.gameObject.activeSelf; i++)
        {
            Engine.Frame();
            states.Add(monster.CurrentStateID());
        }
        Assert.Contains(StateID.Attack, states);
        Assert.False(Character.gameObject.activeSelf);
        Assert.Equal(GameState.End, GameManager.Instance.GameState);
        Assert.Equal(1, monster.Kill);
    }

    [Fact]
    public void TheRoundsEndSavesTheTallyAndShowsTheEndScreen()
    {
        Arena.StartAlone();
        // The best score starts below the round's score, so the end of the round must replace it.
        GameManager.UserData.bestScore = 100;
        Character.CurScore = 250;
        Character.Kill = 3;
        var monster = Arena.AddMonster(new Vector2(10, 10), 0);
        // A second disc in the same frame finds the death pending and gives nothing.
        Character.OnDamage(monster, monster.gameObject.layer);
        Character.OnDamage(monster, monster.gameObject.layer);
        Engine.Frame();
        Assert.False(Character.gameObject.activeSelf);
        // The killer takes 62 of the 250, a quarter rounded down, and counts only one kill despite
        // two hits.
        Assert.Equal(62, monster.CurScore);
        Assert.Equal(1, monster.Kill);
        Assert.Equal(250, GameManager.UserData.bestScore);
        Assert.Contains("\"lastScore\":250", PlayerPrefs.GetString(GameData.KEY_USER));
        var end = UIManager.Instance.End;
        Assert.True(end.gameObject.activeSelf);
        // The tally: kill coins are 3 × 10 = 30 and score coins equal the score of 250, for a
        // total of 280; the first text shows the coins held, 0.
        Assert.Equal(new[] { "0", "3", "250", "30", "250", "Total 280" },
            new[] { end.TextCoin, end.TextKill, end.TextScroe, end.TextKillCoin, end.TextScroeCoin, end.TextTotalCoin }.Select(t => t.text));
        // A death at 250 drops 2 food.
        Assert.InRange(Arena.Stage.FoodList.Count, 2, 2);

        TestGame.Run("close");
        Engine.Run(0.6f);
        // Closing the end screen adds the 280 within 0.6 seconds, saves it and shows the lobby.
        Assert.Equal(280, GameManager.UserData.coin);
        Assert.Contains("\"coin\":280", PlayerPrefs.GetString(GameData.KEY_USER));
        Assert.Equal("280", UIManager.Instance.Lobby.TextGold.text);
        Assert.True(UIManager.Instance.Lobby.gameObject.activeSelf);
    }

    [Fact]
    public void AMonsterKillGivesASixthAndDeathDropsFoodByScore()
    {
        Arena.StartAlone();
        var shooter = Arena.AddMonster(new Vector2(10, 10), 0);
        int Kill(int score)
        {
            // Each victim spawns far from the shooter, and the returned count is all food in the
            // arena after the frame.
            var victim = Arena.AddMonster(new Vector2(-10, -10), score);
            // The second hit, in the same frame, finds Dead pending and counts for nothing.
            victim.OnDamage(shooter, shooter.gameObject.layer);
            victim.OnDamage(shooter, shooter.gameObject.layer);
            Engine.Frame();
            return Arena.Stage.FoodList.Count;
        }
        Assert.Equal(6, Kill(600));
        // 600 / 6 = 100 for the shooter's first kill.
        Assert.Equal(100, shooter.CurScore);
        Assert.Equal(20, Kill(5000));
        Assert.InRange(Kill(99), 1, 2);
        Assert.Equal(3, shooter.Kill);
    }

    [Fact]
    public void TheBoardRanksByScoreBlanksEmptyRowsAndMarksTheLeader()
    {
        Arena.StartAlone();
        Character.CurScore = 50;
        var monster = Arena.AddMonster(new Vector2(10, 10), 80);
        Arena.Stage.OnRenewalUnitRank();
        var board = StageUI.ScoreBoard;
        Assert.Equal("1. " + monster.NickName, board.TextName[0].text);
        Assert.Equal("80", board.TextScore[0].text);
        Assert.Equal("2. TRON", board.TextName[1].text);
        Assert.Equal(Color.green, board.TextName[1].color);
        // Rows with no unit get an empty name and an empty score.
        Assert.All(new[] { 2, 3, 4 }, i => Assert.Equal("", board.TextName[i].text + board.TextScore[i].text));
        Assert.Equal("2", StageUI.MyScoreBoard.TextRank.text);
        // Only the leader's first sub-effect is active.
        Assert.True(monster.subSpriteEffecs[0].gameObject.activeSelf);
        Assert.False(Character.subSpriteEffecs[0].gameObject.activeSelf);
    }

    [Fact]
    public void RoundEndsShowAnInterstitialEveryThirdOrAtTheAdScoreAndCountTowardTheRatePrompt()
    {
        Arena.StartAlone();
        var shooter = Arena.AddMonster(new Vector2(10, 10), 0);
        string EndRound(int score, bool first = false)
        {
            // Every call after the first closes the end screen and starts a new round; the damage
            // ends the round in the next frame, whose printed output is returned.
            if (!first) TestGame.Run("close", "start");
            Character.CurScore = score;
            Character.OnDamage(shooter, shooter.gameObject.layer);
            return TestGame.Output(() => Engine.Frame());
        }
        Assert.DoesNotContain("interstitial", EndRound(10, true));
        Assert.DoesNotContain("interstitial", EndRound(10));
        // The third end shows an interstitial, and so does the fourth because its score is 300.
        Assert.Contains("interstitial", EndRound(10));
        Assert.Contains("interstitial", EndRound(300));
        // With the rate count set to 8, the next round leaves isRate off and the one after sets it
        // and saves it.
        GameManager.UserData.ratePlayCount = 8;
        EndRound(10);
        Assert.False(GameManager.UserData.isRate);
        EndRound(10);
        Assert.True(GameManager.UserData.isRate);
        Assert.Contains("\"isRate\":true", PlayerPrefs.GetString(GameData.KEY_USER));
    }
}
