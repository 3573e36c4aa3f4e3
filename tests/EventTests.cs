/*
 * Runs event and trigger components through short simulated scenes. Each test builds objects
 * inside Engine.Build, places the hero, advances time with Engine.Step or StepUntil, and then
 * asserts on activity, positions and counts. Components are wired by assigning one object's
 * GameObject to another's target fields, so activation travels along those references from a
 * trick, hit, trigger, timer or destruction. Locals declared before each build lambda capture what
 * it creates so the assertions can reach it. Six of the seven tests end by requiring Debug.errors
 * to be empty, so any error logged during the run fails them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The hero, Trick, StepUntil, Count and the Obj, Box, Body and Prefab builders used below are not
/// declared here; they come from LevelKit or its bases.
/// </summary>
public class EventTests : LevelKit
{
    [Fact]
    public void ButtonsTheHeroPressesMoveADoorAndSwapObjectsPlatesBreakTogetherAndDestructiblesDropAndBreak()
    {
        B_Move door = null;
        GameObject one = null, two = null, stance = null, shown = null, wreck = null;
        Plate plate = null;
        Engine.Build(() =>
        {
            door = Obj("Door", 5, 5).AddComponent<B_Move>();
            door.speed = 1;
            var button = Obj("Button", 2, 1).AddComponent<Button_Move>();
            // The door starts at y 5 and the button's pos sends it to y 9; at speed 1 the later
            // StepUntil gives it 60 steps to pass 8.8.
            button.obj = door; button.useDist = 3; button.pos = new Vector3(5, 9, 0);
            var lever = Obj("Lever", -20, 1).AddComponent<LM_Button>();
            lever.useDist = 3;
            // The press helper sits 2 units above the lever and owns the stance hint as a child;
            // the hint must show once the hero stands at the lever and be hidden in the hierarchy
            // after the trick.
            lever.helper = Obj("Helper", -20, 3).AddComponent<PressHelper>();
            stance = lever.helper.stanceButton = Obj("StanceHint", -20, 3, lever.helper.transform);
            var swap = Obj("Swap", 0, 0).AddComponent<LM_SwapGO>();
            one = swap.GO1 = Obj("One", 0, 0); two = swap.GO2 = Obj("Two", 0, 0);
            // Pointing the lever at the swap object means the trick on the lever is what turns GO1
            // off and GO2 on.
            lever.targetObj = swap.gameObject;
            var plates = Obj("Plates", -40, 0).AddComponent<PlateArray>();
            // The plates are parented under this array and no plate list is assigned, so with
            // autoGet set, breaking one plate must still release both plates' shards and fire
            // ObjsActivate.
            plates.autoGet = true;
            shown = Obj("Shown", 0, 0);
            shown.SetActive(false);
            var reveal = Obj("Reveal", 0, 0).AddComponent<Enable_Event>();
            reveal.enable = true; reveal.target = shown;
            // The array's activation goes to the Enable_Event, which turns the hidden Shown object
            // on.
            plates.ObjsActivate = new[] { reveal.gameObject };
            // After the loop plate holds the second plate, at x -39; the first sits at x -41, and
            // each gets one kinematic shard body.
            for (int i = 0; i < 2; i++)
            {
                plate = Box("Plate", -41 + 2 * i, 0.5f, 2, 0.5f, false, plates.transform).AddComponent<Plate>();
                plate.parts = new[] { Body(Obj("Shard", -41 + 2 * i, 0.5f, plate.transform), true) };
            }
            var crate = Box("Crate", 30, 1, 1, 2).AddComponent<Destructible>();
            // One drop entry with Count 2: the hit must leave exactly two Gem clones.
            crate.drops = new[] { new Destructible.Drop { Count = 2, obj = Prefab("Gem") } };
            // The event object is built active and must be gone after the crate breaks.
            crate.destroyObjectEvent = Obj("Event", 0, 0);
            crate.destroyObjectEvent.AddComponent<Enable_Event>();
            var glass = Box("Glass", 50, 1, 1, 4).AddComponent<DestructibleObject>();
            glass.radius = 5;
            wreck = Obj("Piece", 50, 2, glass.transform);
            Body(wreck, gravity: 0);
            var effect = glass.gameObject.AddComponent<DestuctibleObjectEffect>();
            // With fullDestruct and the one piece listed, breaking the glass must leave that piece
            // active and moving at speed 50.
            effect.parts = new[] { wreck }; effect.fullDestruct = true;
        });
        // One step lets the built components start before the first trick is sent.
        Engine.Step();
        Trick();
        Assert.True(StepUntil(() => door.transform.position.y > 8.8f, 60));
        // At x -20 the hero stands on the lever, within its useDist of 3; the step lets the helper
        // notice him and show the stance hint.
        hero.transform.position = new Vector3(-20, 1, 0);
        Engine.Step();
        Assert.True(stance.activeSelf);
        Trick();
        Assert.False(one.activeSelf);
        Assert.True(two.activeSelf);
        Assert.False(stance.activeInHierarchy);

        // BreakPlates is called directly, with the second plate set as the interaction object.
        hero.interactionObject = plate.gameObject;
        hero.BreakPlates();
        // Both plates still exist after breaking; what changes is that their shards are no longer
        // kinematic.
        Assert.Equal(2, Object.FindObjectsOfType<Plate>().Length);
        foreach (Plate p in Object.FindObjectsOfType<Plate>()) Assert.False(p.parts[0].isKinematic);
        Assert.True(shown.activeSelf);
        // A plate outside any array and with an empty parts array: breaking it must make its own
        // collider a trigger.
        Engine.Build(() => (plate = Box("Lone", 70, 0.5f, 2, 0.5f).AddComponent<Plate>()).parts = new Rigidbody2D[0]);
        hero.interactionObject = plate.gameObject;
        hero.BreakPlates();
        Assert.True(plate.collider2D.isTrigger);

        // The hero stands 2 units left of the crate at x 30 before Hit1, and one step lets the hit
        // resolve.
        hero.transform.position = new Vector3(28, 1, 0);
        hero.SendMessage("Hit1");
        Engine.Step();
        Assert.Equal(0, Count("Crate"));
        Assert.Equal(2, Count("Gem(Clone)"));
        // A GameObject converts to false when it is missing or destroyed, and Find returns only
        // active objects, so this requires the event object to be gone or inactive.
        Assert.False(GameObject.Find("Event"));

        // The hero starts 4 units left of the glass at x 50, inside its radius of 5, before the
        // trick.
        hero.transform.position = new Vector3(46, 1, 0);
        Engine.Step();
        Trick();
        // The predicate sets a rightward velocity of 15 on every step, so the hero keeps driving
        // into the glass until it is gone or 30 steps pass.
        Assert.True(StepUntil(() => { hero.rigidbody2D.velocity = new Vector2(15, 0); return !GameObject.Find("Glass"); }, 30));
        Assert.True(wreck.activeSelf);
        // Precision 1 means the piece's speed must round to 50.0 at one decimal place.
        Assert.Equal(50, wreck.rigidbody2D.velocity.magnitude, 1);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ATransitionSwapsTheRoomEachTimeItIsFired()
    {
        Transition transition = null;
        GameObject room = null;
        Engine.Build(() =>
        {
            transition = Obj("Transition", 0, 0).AddComponent<Transition>();
            transition.toDisable = new[] { room = Obj("Room", 0, 0) };
            // An empty toEnable array leaves the transition with nothing to switch on, only the
            // room to switch off.
            transition.toEnable = new GameObject[0];
            transition.blackScreenTime = 0.5f;
        });
        // Firing twice checks that the transition can repeat: the room is reactivated before each
        // DoBehaviour and must go inactive within 150 steps, and the extra 40 steps let one run
        // finish before the next.
        for (int i = 0; i < 2; i++)
        {
            room.SetActive(true);
            transition.SendMessage("DoBehaviour");
            Assert.True(StepUntil(() => !room.activeSelf, 150));
            Engine.Step(40);
        }
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheHeroEnteringATriggerSetsOffADelayedMoveWhoseEndShowsTheNextPiece()
    {
        GameObject delay = null, reward = null;
        B_Move platform = null;
        Engine.Build(() =>
        {
            platform = Obj("Platform", 10, 2).AddComponent<B_Move>();
            platform.targetPos = new Vector3(10, 6, 0); platform.speed = 1;
            var show = Obj("Show", 0, 0).AddComponent<Enable_Event>();
            show.enable = true; show.target = reward = Obj("Reward", 12, 7);
            reward.SetActive(false);
            platform.onEnd = show.gameObject;
            delay = Obj("Delay", 0, 0);
            // The delay object starts inactive; activating it is what starts its 0.5 s wait before
            // it acts on the platform.
            var d = delay.AddComponent<B_Delay>(); d.delay = 0.5f; d.target = platform.gameObject;
            delay.SetActive(false);
            var trigger = Box("Trigger", 5, 1, 2, 4, true).AddComponent<TriggerActivate>();
            // With once set, the trigger is meant to fire a single time.
            trigger.target = delay; trigger.once = true;
        });
        hero.transform.position = new Vector3(5, 1, 0);
        Engine.Step(2);
        Assert.True(delay.activeSelf);
        // 22 steps after the trigger the platform is still at y 2, so the B_Delay wait has not
        // elapsed; its move to y 6 must then finish, and onEnd must show the reward within 60
        // steps.
        Engine.Step(20);
        Assert.Equal(2, platform.transform.position.y);
        Assert.True(StepUntil(() => reward.activeSelf, 60));
        Assert.Equal(6, platform.transform.position.y, 0);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AClearedArenaSendsItsLiftOnOnceWhichStopsAtEachWaveUntilItIsCleared()
    {
        GameObject guard = null, wave = null;
        Boss_4_5_Lift lift = null;
        Engine.Build(() =>
        {
            lift = Obj("Lift", -30, 0).AddComponent<Boss_4_5_Lift>();
            // At speed 20 the lift covers the 5 units between floors in a few steps.
            lift.speed = 20;
            wave = Obj("Wave", -30, 5);
            wave.SetActive(false);
            lift.waypoints = new[]
            {
                new Boss_4_5_Lift.WayPoint { point = Obj("Floor1", -30, 5).transform, enemies = new[] { wave } },
                new Boss_4_5_Lift.WayPoint { point = Obj("Floor2", -30, 10).transform, enemies = new GameObject[0] },
            };
            var arena = Obj("Arena", -30, 0).AddComponent<ArenaBlock>();
            // The arena holds the lift: while Guard exists, five steps leave it at y 0.
            arena.obj = lift.gameObject; arena.enemies = new[] { guard = Obj("Guard", -28, 1) };
        });
        Engine.Step(5);
        Assert.Equal(0, lift.transform.position.y);
        Object.Destroy(guard);
        // Destroying the guard clears the arena, which sends the lift up; reaching Floor1 at y 5
        // activates that waypoint's wave.
        Assert.True(StepUntil(() => wave.activeSelf, 30));
        Assert.Equal(5, lift.transform.position.y);
        // currentPoint stays 0 through 150 steps while the wave exists, so the lift waits at a
        // floor until its enemies are gone.
        Engine.Step(150);
        Assert.Equal(0, lift.currentPoint);
        Object.Destroy(wave);
        // Floor2 lists no enemies; after reaching y 10 and 120 more steps, currentPoint is 2, one
        // past the last index.
        Assert.True(StepUntil(() => lift.transform.position.y == 10, 200));
        Engine.Step(120);
        Assert.Equal(2, lift.currentPoint);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void StartsTimersDestructionsKillsAndStayTriggersSendTheirEventsToRotatorsMoversSpawnersAndTheWin()
    {
        B_Rotate spinner = null;
        B_RotateTo turner = null;
        B_MoveRandom drifter = null;
        GameObject first = null, second = null, victim = null, gate = null;
        SpawnObjectsZone rain = null;
        Engine.Build(() =>
        {
            spinner = Obj("Spinner", 0, 9).AddComponent<B_Rotate>();
            // At 90 degrees per second about z, started by AutoActivate, the angle must lie
            // between 10 and 18 degrees after 15 steps.
            spinner.speed = new Vector3(0, 0, 90);
            spinner.gameObject.AddComponent<AutoActivate>();
            var lift = Obj("TrickLift", -40, 0).AddComponent<Lift>();
            lift.speed = 5; lift.l = 2;
            var auto = Obj("AutoTrick", 0, 0).AddComponent<AutoDoTrick>();
            // AutoDoTrick sends the lift its trick after 0.1 s, and the lift must be above y 1 by
            // step 15.
            auto.target = lift.gameObject; auto.time = 0.1f;
            drifter = Obj("Drifter", 0, 12).AddComponent<B_MoveRandom>();
            drifter.speed = new Vector2(5, 5); drifter.dir = Vector3.right;
            victim = Obj("Victim", 0, 0);
            // Destroying Victim is what starts the drifter moving right, past x 1 within 15 steps.
            victim.AddComponent<B_OnDestroy>().target = drifter.gameObject;
            var timed = Obj("Timed", 0, 0).AddComponent<ActivateGOByTime>();
            // Both events have 0.2 s delays, yet after 15 steps only First is active and Second
            // follows within 15 more, so the second delay counts from the first event, not from
            // the start.
            timed.events = new[] { new ActivateGOByTime.CompEvent { delay = 0.2f, go = first = Obj("First", 0, 0) }, new ActivateGOByTime.CompEvent { delay = 0.2f, go = second = Obj("Second", 0, 0) } };
            turner = Obj("Turner", 0, 0).AddComponent<B_RotateTo>();
            turner.targetAngles = new Vector3(0, 0, 45); turner.speed = 180;
            rain = Obj("Rain", -60, 10).AddComponent<SpawnObjectsZone>();
            // The zone drops one Drop every 0.1 s across a strip 4 units wide at y 10 once it is
            // started.
            rain.ObjectToSpawn = Prefab("Drop"); rain.RateOfSpawn = 0.1f; rain.size = new Vector3(4, 0, 0);
            var all = Obj("All", 0, 0).AddComponent<Objects_Array>();
            all.objects = new[] { rain.gameObject, turner.gameObject };
            var kill = Obj("KillTo", 0, 0).AddComponent<KillTo>();
            // KillTo watches Gate; once its toKill objects are gone it signals All, whose
            // Objects_Array passes the signal on to the rain zone and the turner.
            kill.obj = all.gameObject; kill.toKill.Add(gate = Obj("Gate", 0, 0));
            var stay = Box("Stay", 20, 1, 2, 4, true).AddComponent<TriggerStayActivate>();
            stay.target = Obj("Banner", 20, 5);
            stay.target.SetActive(false);
            // The stay trigger shows Banner while the hero is inside it; B_Win, with time 0.2,
            // sits on the same object and must bring up WinScreen by the end.
            stay.gameObject.AddComponent<B_Win>().time = 0.2f;
        });
        Engine.Step(15);
        Assert.InRange(spinner.transform.eulerAngles.z, 10, 18);
        Assert.True(GameObject.Find("TrickLift").transform.position.y > 1);
        Assert.True(first.activeSelf);
        Assert.False(second.activeSelf);
        // Victim and Gate are destroyed in the same frame, so both chains fire during the next 15
        // steps.
        Object.Destroy(victim);
        Object.Destroy(gate);
        Engine.Step(15);
        Assert.True(second.activeSelf);
        Assert.True(drifter.transform.position.x > 1);
        Assert.True(rain.spawining);
        // At speed 180 the turner must reach its 45 degree target within those 15 steps.
        Assert.Equal(45, turner.transform.eulerAngles.z, 1);
        Object.Destroy(GameObject.Find("KillTo"));
        Engine.Step();
        // After one step the rain has dropped 2 to 4 Drops; a second DoBehaviour on All must stop
        // it, because the count stays the same over 10 more steps.
        int drops = Count("Drop(Clone)");
        Assert.InRange(drops, 2, 4);
        GameObject.Find("All").SendMessage("DoBehaviour");
        Engine.Step(10);
        Assert.Equal(drops, Count("Drop(Clone)"));

        hero.transform.position = new Vector3(20, 1, 0);
        Engine.Step(2);
        // Find returns only active objects, so finding Banner means the stay trigger showed it.
        Assert.True(GameObject.Find("Banner"));
        hero.transform.position = new Vector3(30, 1, 0);
        Engine.Step(15);
        // Leaving the trigger for x 30 hides Banner again.
        Assert.False(GameObject.Find("Banner"));
        Assert.True(GameObject.Find("WinScreen").activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheHeroGripsAValveThatSpringsBackWhenLeftFlipsOnAFastRampAndDefusesAMineHeFaces()
    {
        Valve valve = null;
        Trick_Ramp_rotate ramp = null;
        Engine.Build(() =>
        {
            valve = Obj("Valve", 0, 1.5f).AddComponent<Valve>();
            // The valve starts at 0.5 and, with no hero holding it, is near 0.3 after 10 steps;
            // once the trick grips it, it stays there.
            valve.useRadius = 3; valve.returnTime = 1; valve.position = 0.5f;
            ramp = Obj("Ramp", 20, 1).AddComponent<Trick_Ramp_rotate>();
            ramp.useRadius = 3; ramp.neededSpeed = 5; ramp.rotateSpeed = 720;
            var mine = Obj("Mine", 43, 1).AddComponent<RollingMine>();
            mine.lifeTime = 10; mine.canBeHitted = true; mine.rangeHit = 4; mine.explosionNoDamage = Prefab("Fizz");
        });
        Engine.Step(10);
        Assert.Equal(0.3f, valve.position, 1);
        Trick();
        Assert.True(valve.use);
        Engine.Step(10);
        Assert.Equal(0.3f, valve.position, 1);
        // DoJump releases the valve and must launch the hero upward faster than 10.
        valve.SendMessage("DoJump");
        Assert.False(valve.use);
        Assert.True(hero.rigidbody2D.velocity.y > 10);

        hero.transform.position = new Vector3(20, 1, 0);
        Engine.Step();
        // Speed 6 is above the ramp's neededSpeed of 5, so the trick can start.
        hero.rigidbody2D.velocity = new Vector2(6, 0);
        Trick();
        Assert.True(StepUntil(() => ramp.inTrick, 10));
        Assert.True(hero.blockMovement);
        Assert.True(StepUntil(() => !ramp.inTrick, 60));
        // The spin ends with the hero's x scale at -1, facing the other way, and with movement
        // unblocked.
        Assert.Equal(-1, hero.transform.localScale.x);
        Assert.False(hero.blockMovement);

        hero.transform.position = new Vector3(45, 1, 0);
        // Off the skate, the hero stands 2 units right of the mine, inside its rangeHit of 4; the
        // trick must remove the mine and spawn one Fizz.
        hero.onSkate = false;
        Engine.Step();
        Trick();
        Engine.Step();
        Assert.Equal(0, Count("Mine"));
        Assert.Equal(1, Count("Fizz(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ATimedActivationWaitsItsDelayInSecondsWhenPhysicsStepsFasterThanFrames()
    {
        GameObject late = null;
        // With physics at 0.01 s and a 0.2 s delay, 8 steps leave Late inactive and 12 activate
        // it, so each Engine.Step advances more than one 0.01 s fixed step; at 0.01 per step, 20
        // steps would be needed.
        Time.fixedDeltaTime = 0.01f;
        Engine.Build(() => Obj("Timed", 0, 0).AddComponent<ActivateGOByTime>().events = new[] { new ActivateGOByTime.CompEvent { delay = 0.2f, go = late = Obj("Late", 0, 0) } });
        Engine.Step(8);
        Assert.False(late.activeSelf);
        Engine.Step(4);
        Assert.True(late.activeSelf);
    }
}
