/*
 * Tests the state machine on its own, using a unit that logs every hook call. Machine resets the
 * game and registers one state per id, so each test starts with an empty log. The state tests
 * expect a request to take effect only inside the next Update, after the current state's Update
 * and Leave hooks and before the new state's Any and Enter hooks. The last two tests cover a curve
 * string round trip under a comma-decimal culture and a SoundManager placed in the scene.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>A unit whose state hooks record their calls.</summary>
public class RecordingUnit : BaseUnit
{
    /// <summary>
    /// Hooks append in call order, so assertions compare the whole sequence; tests clear it between
    /// steps.
    /// </summary>
    public List<string> Log = new List<string>();
    public override void OnHideEnter() => Log.Add("Hide.Enter");
    public override void OnHideUpdate() => Log.Add("Hide.Update");
    public override void OnHideLeave() => Log.Add("Hide.Leave");
    /// <summary>
    /// Invoked from OnMoveEnter, so a test can make a request from inside an Enter hook.
    /// </summary>
    public Method.FunctionVoid MoveEntered;
    public override void OnMoveEnter() { Log.Add("Move.Enter"); if (MoveEntered != null) MoveEntered(); }
    public override void OnMoveLeave() => Log.Add("Move.Leave");
    public override void OnAnyStateEnter() => Log.Add("Any.Enter");
}

public class CoreTests
{
    static (FSMSystem, RecordingUnit) Machine(params StateID[] ids)
    {
        TestGame.Fresh();
        var unit = new GameObject("unit").AddComponent<RecordingUnit>();
        var fsm = new FSMSystem();
        // Hide gets all three hooks and Move gets Enter and Leave; other ids get null hooks, so
        // entering or leaving them logs no hook of their own.
        foreach (var id in ids)
            fsm.AddState(new FSMState(unit, id,
                id == StateID.Hide ? unit.OnHideEnter : id == StateID.Move ? (Method.FunctionVoid)unit.OnMoveEnter : null,
                id == StateID.Hide ? (Method.FunctionVoid)unit.OnHideUpdate : null,
                id == StateID.Hide ? unit.OnHideLeave : id == StateID.Move ? (Method.FunctionVoid)unit.OnMoveLeave : null));
        return (fsm, unit);
    }

    [Fact]
    public void StartRunsEntryHooksAndRequestsTakeEffectAfterTheNextUpdateAndGoBack()
    {
        var (fsm, unit) = Machine(StateID.Stand, StateID.Hide, StateID.Move);
        fsm.Start(StateID.Hide);
        Assert.Equal(new[] { "Any.Enter", "Hide.Enter" }, unit.Log);

        // Advances the clock one second, so Time.time is nonzero and the Enter and Leave times
        // asserted below differ from an unset value.
        Engine.Run(1);
        fsm.SetState(StateID.Move);
        Assert.Equal(StateID.None, fsm.CurrentStateID);
        unit.Log.Clear();
        fsm.Update(unit);
        Assert.Equal(new[] { "Hide.Update", "Hide.Leave", "Any.Enter", "Move.Enter" }, unit.Log);
        Assert.Equal(StateID.Move, fsm.CurrentStateID);
        Assert.Equal(Time.time, fsm.FindState(StateID.Hide).LeaveTime);
        Assert.Equal(Time.time, fsm.CurrentState.EnterTime);

        fsm.SetPrevState();
        fsm.Update(unit);
        Assert.Equal(StateID.Hide, fsm.CurrentStateID);

        // A request made by an Enter hook is applied on the next Update.
        unit.MoveEntered = () => fsm.SetState(StateID.Hide);
        fsm.SetState(StateID.Move);
        // The first Update enters Move, whose hook queues Hide; only the second Update applies it.
        fsm.Update(unit);
        fsm.Update(unit);
        Assert.Equal(StateID.Hide, fsm.CurrentStateID);
    }

    [Fact]
    public void PendingDeadHoldsOffLaterRequestsAndAMissingStateIsLogged()
    {
        var (fsm, unit) = Machine(StateID.Hide, StateID.Move, StateID.Dead);
        fsm.Start(StateID.Hide);
        // Dead is requested first, and the later Move request in the same frame is ignored, so the
        // Update lands in Dead.
        fsm.SetState(StateID.Dead);
        fsm.SetState(StateID.Move);
        fsm.Update(unit);
        Assert.Equal(StateID.Dead, fsm.CurrentStateID);

        var (fsm2, unit2) = Machine(StateID.Hide, StateID.Move);
        fsm2.Start(StateID.Hide);
        // Attack is not registered here: Update prints an error and stays in Hide, and the next
        // Update does not retry the request.
        fsm2.SetState(StateID.Attack);
        string printed = TestGame.Output(() => fsm2.Update(unit2));
        Assert.Contains("Attack is not found", printed);
        unit2.Log.Clear();
        fsm2.Update(unit2);
        Assert.Equal(new[] { "Hide.Update" }, unit2.Log);
    }

    [Fact]
    public void ACurveStringKeepsItsFractionsUnderADecimalComma()
    {
        var old = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so the round trip must not depend on the current
        // culture; the finally block restores the culture for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var curve = new AnimationCurve();
            curve.AddKey(new Keyframe { time = 0.5f, value = 1.25f, inTangent = -0.5f, outTangent = 2, tangentMode = 1 });
            var key = Assert.Single(Util.StringToAnimationCurve(Util.AnimationCurveToString(curve)).keys);
            Assert.Equal((0.5f, 1.25f, -0.5f, 2f, 1), (key.time, key.value, key.inTangent, key.outTangent, key.tangentMode));
        }
        finally { CultureInfo.CurrentCulture = old; }
    }

    [Fact]
    public void ASoundManagerAlreadyInTheSceneGetsTheAudioSources()
    {
        TestGame.Fresh();
        // Fresh leaves no instance, so the one added here must become the singleton and carry both
        // audio sources on its own object.
        var placed = new GameObject("SoundManager").AddComponent<SoundManager>();
        Assert.Same(placed, SoundManager.Instance);
        Assert.Same(placed.gameObject, SoundManager.audioSourceBGM.gameObject);
        Assert.Same(placed.gameObject, SoundManager.audioSourceOneShot.gameObject);
    }
}
