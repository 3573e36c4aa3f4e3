/*
 * Drives enemy behaviours through a simulated level and checks their outcomes. Each test creates
 * its objects inside Engine.Build, using the lambdas passed to Foe to set component fields, and
 * then moves time forward with Engine.Step or StepUntil. Animation events and messages are fired
 * directly with Event or SendMessage, so an attack lands on a step the test chooses. The
 * assertions check health, animator "state" integers, positions and how many "(Clone)" instances
 * of a prefab are alive. Each test ends by requiring an empty Debug.errors, or no errors beyond
 * the expected messages it passes to OtherErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The hero field and the Foe, Prefab, Obj, Box, Event, Count and StepUntil helpers used below all
/// come from LevelKit.
/// </summary>
public class EnemyTests : LevelKit
{
    [Fact]
    public void AnEnemySpotsTheHeroWalksUpHitsHimAndDiesToHisHitsDroppingItsLoot()
    {
        // Assigned inside the Build lambda so the test can reach the spawned enemy after the scene
        // exists.
        Enemy enemy = null;
        Engine.Build(() =>
        {
            GameObject coin = Prefab("Loot", 1);
            // One drop entry with count 2, so a death must leave exactly two Loot clones; health 2
            // keeps the kill within two hero hits.
            enemy = Foe<Enemy>(12, e => { e.health = 2; e.drops.drops = new[] { new Enemy.Drops.Drop { obj = coin, count = 2 } }; });
        });
        // StepUntil's result is asserted, so the test fails if animator state 2 never comes within
        // its step limit.
        Assert.True(StepUntil(() => enemy.animator.GetInteger("state") == 2));
        // An x below 4.5 shows the enemy walked in from 12 toward the hero instead of attacking
        // from its spawn point.
        Assert.True(enemy.heroSpotted && enemy.transform.position.x < 4.5f);

        Event(enemy, "Hit");
        // A single Hit event must cost the hero exactly enemy.damage.
        Assert.Equal(hero.maxHealth - enemy.damage, hero.health);

        hero.SendMessage("Hit1");
        // The second Hit1 is sent only when the first did not kill, so the test holds whether the
        // hero needs one hit or two against health 2.
        if (!enemy.died) hero.SendMessage("Hit1");
        Assert.True(enemy.died);
        Assert.Equal(2, Count("Loot(Clone)"));
        // Dying removes the enemy from the game's list at once, but the object stays; after 110
        // steps it is destroyed, which Unity's overloaded == reports as equal to null.
        Assert.DoesNotContain(enemy, Game.instance.enemies_list);
        Engine.Step(110);
        Assert.True(enemy == null);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void RivalTeamsFightEachOtherAtHalfDamageAndTurnOnTheHeroOnceNoRivalIsLeft()
    {
        Enemy a = null, b = null;
        Engine.Build(() =>
        {
            // a deals 4; b has 2 health and is on Team2, so the two are rivals.
            a = Foe<Enemy>(7, e => { e.damage = 4; e.teamSettings.on = true; });
            b = Foe<Enemy>(10, e => { e.health = 2; e.teamSettings.on = true; e.teamSettings.team = Team.Team2; });
            // Both share layer 9, the layer the other tests also give to enemies that must target
            // each other.
            a.gameObject.layer = b.gameObject.layer = 9;
        });
        Assert.True(StepUntil(() => a.animator.GetInteger("state") == 2));
        // Each enemy has picked the other as its target before any attack lands.
        Assert.Same(b, a.enemyToAttack);
        Assert.Same(a, b.enemyToAttack);

        Event(a, "Hit");
        // Exactly 0 is expected, which is half of a's damage of 4 taken from b's health of 2.
        Assert.Equal(0, b.health);
        Assert.True(b.died);
        // The kill clears a's target at once; after SetIdle and one step a stops searching for
        // rivals and walks at the hero.
        Assert.Null(a.enemyToAttack);
        Event(a, "SetIdle");
        Engine.Step();
        Assert.False(a.teamSettings.searchEnemyAnimal);
        Assert.True(StepUntil(() => a.transform.position.x < 4.5f));
        // These two messages are expected during a fight between bots, so only other errors fail
        // the test.
        Assert.Empty(OtherErrors("dmg from bot or env!", "target cleared!"));
    }

    [Fact]
    public void ALionRunsForwardAttacksTheEnemyAheadOfItAndDiesAfterItsTime()
    {
        Enemy lion = null, prey = null;
        Engine.Build(() =>
        {
            // The lion starts behind the prey at -6 against -3; dieTime 3 limits how long it
            // lives, and the 200-step wait below covers that.
            lion = Foe<Enemy>(-6, e => { e.lionMode.on = true; e.lionMode.dieTime = 3; e.damage = 2; });
            // The prey faces left, so the lion comes at it from behind.
            prey = Foe<Enemy>(-3, e => e.facingRight = false);
            lion.gameObject.layer = prey.gameObject.layer = 9;
        });
        Assert.True(StepUntil(() => lion.animator.GetInteger("state") == 2));
        Assert.Same(prey, lion.enemyToAttack);
        Event(lion, "Hit");
        // The lion's damage of 2 leaves the prey at 1 health.
        Assert.Equal(1, prey.health);
        Assert.True(StepUntil(() => lion.died, 200));
        Assert.Empty(OtherErrors("dmg from bot or env!"));
    }

    [Fact]
    public void AShooterWindsUpFiresABoltThatHurtsTheHeroThenSpraysAndFiresAllRoundOnDeath()
    {
        Enemy shooter = null;
        Engine.Build(() =>
        {
            GameObject bolt = Prefab("Bolt");
            var ball = bolt.AddComponent<Projectile_EnergyBall>();
            // Each bolt moves at speed 30 and deals 2 damage.
            ball.speed = 30; ball.damage = 2; ball.mask = 1;
            GameObject glow = Prefab("Glow");
            shooter = Foe<Enemy>(10, e =>
            {
                e.shoot_attack.on = true; e.shoot_attack.projectile = bolt; e.shoot_attack.projSpawningEffect = glow;
                e.shoot_attack.sprayShot.directionCount = 3; e.shoot_attack.sprayShot.shotsPerDirection = 1;
                e.shoot_attack.multipleShot.directionCount = 4; e.shoot_attack.multipleShot.shotsPerDirection = 2;
                e.shoot_attack.multipleShot.delayBetweenShots = 0.1f;
            });
        });
        // State 12 is the wind-up, and exactly one Glow spawn effect exists during it.
        Assert.True(StepUntil(() => shooter.animator.GetInteger("state") == 12));
        Assert.Equal(1, Count("Glow(Clone)"));
        Event(shooter, "Hit");
        Engine.Step();
        // The Hit event removes the Glow within one step as the bolt is fired.
        Assert.Equal(0, Count("Glow(Clone)"));
        // The hero loses exactly the bolt's 2 damage, and the bolt is gone afterward.
        Assert.True(StepUntil(() => hero.health == hero.maxHealth - 2, 50));
        Assert.Equal(0, Count("Bolt(Clone)"));

        // The spray shot uses 3 directions with 1 shot each, so Shoot creates 3 bolts in a single
        // call.
        shooter.shoot_attack.sprayShot.on = true;
        shooter.Shoot();
        Assert.Equal(3, Count("Bolt(Clone)"));
        // The death volley uses 4 directions with 2 shots each, so 8 bolts spaced 0.1 apart; 10
        // steps let all of them appear next to the 3 spray bolts.
        shooter.ShootOnDeath();
        Engine.Step(10);
        Assert.Equal(3 + 8, Count("Bolt(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AFlyerOnAWaypointRouteLandsOnItsLastPointWhileARandomFlyerKeepsGoingBetweenPoints()
    {
        Enemy route = null, wanderer = null;
        Transform[] points = null;
        Engine.Build(() =>
        {
            // Three waypoints; only P2 is rotated, to 30 degrees on z, so landing can be checked
            // against its rotation.
            points = new[] { Obj("P0", 20, 8).transform, Obj("P1", 26, 10).transform, Obj("P2", 30, 6).transform };
            points[2].eulerAngles = new Vector3(0, 0, 30);
            // The route flyer does not pick points at random and is fast enough to finish P0, P1,
            // P2 within the loop below.
            route = Foe<Enemy>(16, e => { e.fly.on = true; e.fly.random = false; e.fly.waypoints = points; e.fly.fly_speed = 100; e.fly.delayBetweenFlights = 0.1f; }, 8);
            // The wanderer keeps its default fly.random and moves between two points.
            wanderer = Foe<Enemy>(-10, e => { e.fly.on = true; e.fly.waypoints = new[] { points[0], points[1] }; e.fly.fly_speed = 200; e.fly.delayBetweenFlights = 0.1f; }, 8);
            // A flyer with a single waypoint is checked only by the final error assertion.
            Foe<Enemy>(-20, e => { e.fly.on = true; e.fly.waypoints = new[] { points[0] }; e.fly.fly_speed = 200; e.fly.delayBetweenFlights = 0.1f; }, 8);
        });
        Transform last = null;
        int changes = 0;
        // Counts every change of the wanderer's next waypoint over 300 steps; more than three
        // changes means it kept flying rather than settling.
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            if (wanderer.fly.next_waypoint != last) { last = wanderer.fly.next_waypoint; changes++; }
        }
        Assert.True(changes > 3);
        // After landing on its last point, the route flyer has its component and flight switched
        // off and takes P2's position and 30 degree z rotation.
        Assert.False(route.enabled);
        Assert.False(route.fly.on);
        Assert.Equal(points[2].position, route.transform.position);
        Assert.Equal(30, route.transform.eulerAngles.z, 3);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void OnSpottingTheHeroATeleporterVanishesAndAppearsAtItsPointAndARiserComesUpFromUnderground()
    {
        Enemy blinker = null, riser = null;
        Transform point = null;
        Engine.Build(() =>
        {
            point = Obj("TeleportPoint", -8, 1.5f).transform;
            blinker = Foe<Enemy>(12, e =>
            {
                // A SpriteRenderer is added so the test can watch the blinker vanish and reappear.
                e.gameObject.AddComponent<SpriteRenderer>();
                e.teleport.on = e.teleport.onSpot = e.teleport.disable_move_after_teleport = true;
                e.teleport.teleportPoints = new[] { point };
                e.teleport.fxLand = Prefab("Landing");
            });
            // The riser climbs at speed 10 and begins thinking 0.5 after it is up.
            riser = Foe<Enemy>(-12, e => { e.upFromUnder.on = e.upFromUnder.useUpAnimation = true; e.upFromUnder.up_speed = 10; e.upFromUnder.thinkAfterUpDelay = 0.5f; });
        });
        Engine.Step();
        // After one step the riser sits underground at y -3.5 with logic off and its animator
        // frozen, and the blinker is not thinking yet either.
        Assert.Equal(-3.5f, riser.transform.position.y, 3);
        Assert.False(riser.doLogic);
        Assert.Equal(0f, riser.animator.speed);
        Assert.False(blinker.doLogic);

        Engine.Step(10);
        // The riser shows state 23 as it comes up, because useUpAnimation is on.
        Assert.Equal(23, riser.animator.GetInteger("state"));
        Engine.Step(160);
        // 160 steps later the blinker is hidden and has spawned exactly one landing effect.
        Assert.False(blinker.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Count("Landing(Clone)"));
        // Both enemies resume logic; the blinker is then visible at the teleport point, and the
        // riser is back at y 1.5 with a dynamic body.
        Assert.True(StepUntil(() => blinker.doLogic && riser.doLogic, 200));
        Assert.True(blinker.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(point.position, blinker.transform.position);
        Assert.Equal(1.5f, riser.transform.position.y, 1);
        Assert.False(riser.rigidbody2D.isKinematic);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AChargerWalksBackAndRunsIntoTheHeroAWolfLeapsAtHimAndAMidgetDivesAndHopsAlong()
    {
        Enemy charger = null, wolf = null, midget = null;
        // The arc rises from 0 to 1 at the halfway point and falls back to 0; the wolf's leap and
        // the midget's hops share it.
        var arc = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
        Engine.Build(() =>
        {
            // The charger backs off 3 units, powers up for 0.2, and its charge deals 3.
            charger = Foe<Enemy>(10, e => { e.charge_run.on = true; e.charge_run.walkbackDistance = 3; e.charge_run.powerupDelay = 0.2f; e.charge_run.damage = 3; });
            wolf = Foe<Enemy>(-8, e => { e.woolfAttack.on = true; e.woolfAttack.curve = arc; e.woolfAttack.landFX = Prefab("Dust"); e.woolfAttack.jumpDelay = 0.5f; });
            midget = Foe<Enemy>(3, e =>
            {
                e.midgetLogic.on = true; e.midgetLogic.currentDir = 1; e.midgetLogic.jumpDistance = 4; e.midgetLogic.jumpSpeed = 2;
                e.midgetLogic.curveDown = e.midgetLogic.curveUp = arc;
                e.upFromUnder.up_speed = 10; e.upFromUnder.thinkAfterUpDelay = 0.2f;
            });
            midget.gameObject.layer = 9;
        });
        Engine.Step(5);
        // After 5 steps the charger is already running and the wolf is in the air with animator
        // state 995.
        Assert.True(charger.charge_run.is_running);
        Assert.True(wolf.woolfAttack.isJumpInProgress);
        Assert.Equal(995, wolf.animator.GetInteger("state"));
        Assert.True(StepUntil(() => hero.health < hero.maxHealth, 200));
        // The hero's first health loss equals the charge damage of 3.
        Assert.Equal(hero.maxHealth - 3, hero.health);
        Assert.False(charger.charge_run.is_running);
        // The charger stops between x 2 and 3.5, just before the hero.
        Assert.InRange(charger.transform.position.x, 2, 3.5f);

        Assert.Equal(1, Count("Dust(Clone)"));
        // The wolf lands near x 0, leaving one Dust effect.
        Assert.Equal(0, wolf.transform.position.x, 1);
        // The FinishWoolfAttack message brings back doLogic at once; the jump flag clears within
        // 50 steps.
        wolf.SendMessage("FinishWoolfAttack");
        Assert.True(wolf.doLogic);
        Assert.True(StepUntil(() => !wolf.woolfAttack.isJumpInProgress, 50));

        // The midget turns back once it reaches about x 16, checked to the nearest unit.
        Assert.True(StepUntil(() => midget.midgetLogic.currentDir < 0, 200));
        Assert.Equal(16, midget.transform.position.x, 0);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AnEnemyBlocksOnlyOnceIdleIsHurtWhileStunnedCripplesOnAHeavyWoundAndAStunnerOnlyFalls()
    {
        Enemy brute = null, stunner = null;
        GameObject arm = null;
        Engine.Build(() =>
        {
            // spotRadius 0 keeps the brute from engaging; it blocks every time it can, and is
            // crippled once 50 percent of its health is gone.
            brute = Foe<Enemy>(3, e => { e.spotRadius = 0; e.health = 10; e.blockChance = 100; e.heavyWound.on = e.heavyWound.changeIdleAnim = true; e.heavyWound.hpPercentDamagedToCripple = 50; });
            // The arm is a child of the brute and listed as a part to disable on a heavy wound.
            arm = Obj("Arm", 3, 2, brute.transform);
            brute.heavyWound.disabledPartsOnHeavyWound = new[] { arm.transform };
            stunner = Foe<Enemy>(-12, e => { e.stun = true; e.health = 1; });
        });
        Engine.Step();
        // The first hit lands, 10 down to 8, even with a 100 percent block chance, because the
        // brute has not been set idle yet.
        brute.Attacked(2, true);
        Assert.Equal(8, brute.health);
        Event(brute, "SetIdle");
        // Once idle, the same hit is blocked: health stays 8, block is set and the animator shows
        // state 3.
        brute.Attacked(2, true);
        Assert.Equal(8, brute.health);
        Assert.True(brute.block);
        Assert.Equal(3, brute.animator.GetInteger("state"));
        Engine.Step(60);
        // Sixty steps later, a hit with the second argument false takes 8 down to 6.
        brute.Attacked(2, false);
        Assert.Equal(6, brute.health);

        brute.Stun(1);
        Engine.Step();
        Assert.Equal(Enemy.State.Stunned, brute.state);
        // A critical hit while stunned takes 6 down to 4, a total loss of 6 out of 10, which is 60
        // percent and over the 50 percent cripple mark.
        brute.AttackedCritical(2);
        Assert.Equal(4, brute.health);
        Assert.True(brute.heavyWound.woundedDisableAttack);
        Engine.Step(60);
        // The disabled arm is destroyed, and the brute fights again with a wounded idle state of
        // 333 or 334.
        Assert.True(arm == null);
        Assert.Equal(Enemy.State.Fighting, brute.state);
        Assert.Contains(brute.animator.GetInteger("state"), new[] { 333, 334 });

        // With 1 health, a hit of 1 stuns the stunner instead of killing it, and it leaves the
        // enemy list.
        stunner.Attacked(1, false);
        Assert.False(stunner.died);
        Assert.Equal(Enemy.State.Stunned, stunner.state);
        Assert.DoesNotContain(stunner, Game.instance.enemies_list);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ABufferSetsTheHeroBurningAndFreezingTheFireKickFreezesAnEnemyAndTheBuddhaAuraBurnsOne()
    {
        Enemy buffer = null, target = null;
        GameObject flame = null, chill = null;
        BurningBuddha aura = null;
        Engine.Build(() =>
        {
            flame = Prefab("Flame");
            // The flame lasts 0.2 and ticks twice at 1 damage, 2 in total.
            var f = flame.AddComponent<DeBuff_Flaming>(); f.time = 0.2f; f.ticks = 2; f.damage = 1;
            chill = Prefab("Chill");
            var c = chill.AddComponent<DeBuff_Freezing>(); c.time = 0.3f; c.strength = 0.4f;
            // The buffer applies whatever buffPrefab holds when its Hit event fires.
            buffer = Foe<Enemy>(-3, e => { e.spotRadius = 0; e.gameObject.AddComponent<Enemy_Buffer>().buffPrefab = flame; });
            target = Foe<Enemy>(3, e => { e.health = 20; e.spotRadius = 0; e.speed = 4; });
            hero.FrozenDeBuff = Prefab("Frost");
            // The hero's freeze ability spawns this Frost prefab, which lasts 0.5.
            hero.FrozenDeBuff.AddComponent<DeBuff_Frozen>().time = 0.5f;
            GameObject burn = Prefab("Burn");
            var b = burn.AddComponent<Burning_Buddha_Debuff>(); b.tickRate = 0.2f; b.damage = 1; b.burningEffect = burn.transform;
            aura = Obj("Buddha", 30, 1).AddComponent<BurningBuddha>();
            // The aura burns anything within 3 of x 30, ticking 1 damage every 0.2.
            aura.radius = 3; aura.debuff = b;
        });
        Engine.Step();
        Event(buffer, "Hit");
        Assert.Equal(1, Count("Flame(Clone)"));
        Engine.Step(30);
        // The hero loses the buffer's damage plus the 2 burn ticks, and the flame buff is removed
        // afterward.
        Assert.Equal(hero.maxHealth - buffer.damage - 2, hero.health);
        Assert.Equal(0, Count("Flame(Clone)"));
        Assert.Empty(hero.buffs);

        buffer.GetComponent<Enemy_Buffer>().buffPrefab = chill;
        Event(buffer, "Hit");
        Engine.Step(2);
        // speedMod 0.6 is 1 minus the chill strength of 0.4; the hero's animator slows to 0.8.
        Assert.Equal(0.6f, hero.speedMod, 3);
        Assert.Equal(0.8f, hero.anim.speed, 3);
        Engine.Step(20);
        // The 0.3 chill has run out within 20 steps and both values are back to 1.
        Assert.Equal(1f, hero.speedMod);
        Assert.Equal(1f, hero.anim.speed);

        // Unlocks ability index 1 and adds energy so that Hit4 performs the fire kick; it takes 3
        // from the target, 20 down to 17.
        HeroStats.instance.abillities[1].level = 1;
        HeroStats.instance.AddEnergy(10);
        hero.SendMessage("Hit4");
        Assert.Equal(20 - 3, target.health);
        Engine.Step(2);
        // Frozen means stunned with the animator at speed 0 and a single buff on the target.
        Assert.Equal(Enemy.State.Stunned, target.state);
        Assert.Equal(0f, target.animator.speed);
        Assert.Single(target.buffs);
        Engine.Step(30);
        // After 30 steps the 0.5 freeze has ended and the Frost clone is gone.
        Assert.Equal(Enemy.State.Fighting, target.state);
        Assert.Equal(1f, target.animator.speed);
        Assert.Equal(0, Count("Frost(Clone)"));
        Assert.Empty(target.buffs);

        // Moves the target inside the aura's radius of 3 around x 30.
        target.transform.position = new Vector3(30, 1.5f, 0);
        Engine.Step(2);
        // The aura halves the target's speed from 4 to 2.
        Assert.Equal(2f, target.speed);
        // Two ticks of 1 take the target from 17 to 15 within 30 steps.
        Assert.True(StepUntil(() => target.health == 17 - 2, 30));
        // Destroying the aura removes the Burn effect and gives back the speed of 4.
        Object.Destroy(aura.gameObject);
        Engine.Step(2);
        Assert.Equal(0, Count("Burn(Clone)"));
        Assert.Equal(4f, target.speed);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ABigEnemyShowsItsHealthBarAndBattleMusicUntilItIsGoneAndAStunnedMinionIsThrownAtTheBoss()
    {
        Enemy big = null, minion = null;
        BossUI ui = null;
        AudioSource main = null;
        Engine.Build(() =>
        {
            ui = Obj("BossUI", 0, 0).AddComponent<BossUI>();
            ui.canvas = Obj("BossCanvas", 0, 0, ui.transform);
            // The hp bar's x scale is read below as the health fraction.
            ui.hpBar = ui.canvas.AddComponent<RectTransform>().gameObject.AddComponent<UnityEngine.UI.Image>();
            Obj("AudioManager", 0, 0).AddComponent<AudioManager>();
            main = Obj("main_audio", 0, 0).AddComponent<AudioSource>();
            main.loop = true;
            // main_audio plays on a loop so the test can see battle music interrupt it and then
            // resume.
            main.Play();
            // speed 0 keeps the big enemy at x 10 while its UI and music are checked.
            big = Foe<Enemy>(10, e => { e.health = 4; e.speed = 0; });
            big.gameObject.AddComponent<Enemy_HPbar>();
            big.gameObject.AddComponent<Enemy_Music>().battleMusic = big.gameObject.AddComponent<AudioSource>();
            // The minion is passive, and specialRules 1 is set on it.
            minion = Foe<Enemy>(-4, e => { e.spotRadius = 0; e.specialRules = 1; });
            var toss = minion.gameObject.AddComponent<Enemy_Throw>();
            toss.speed = 2; toss.targetHeight = 2;
            // The Boss object at x -14, y 3.5 is where the thrown minion should head.
            Obj("Boss", -14, 3.5f);
        });
        // The boss canvas is hidden until two steps have passed.
        Assert.False(ui.canvas.activeSelf);
        Engine.Step(2);
        Assert.True(ui.canvas.activeSelf);
        // Battle music plays and the main track stops.
        Assert.True(big.GetComponent<AudioSource>().isPlaying);
        Assert.False(main.isPlaying);
        big.Attacked(2, false);
        Engine.Step();
        // 2 damage out of 4 health scales the bar to 0.5.
        Assert.Equal(0.5f, ui.hpBar.rectTransform.localScale.x);
        // Destroying the big enemy hides the canvas and starts the main track again.
        Object.Destroy(big.gameObject);
        Engine.Step();
        Assert.False(ui.canvas.activeSelf);
        Assert.True(main.isPlaying);

        minion.Stun(5);
        // Hitting a stunned minion with the second argument true leaves it at 3 health and sets
        // the throw flag.
        minion.Attacked(1, true);
        Assert.Equal(3, minion.health);
        Assert.True(minion.GetComponent<Enemy_Throw>().thr);
        Engine.Step(20);
        // 20 steps in, the minion is above y 4 and left of x -5, moving toward the Boss.
        Assert.True(minion.transform.position.y > 4 && minion.transform.position.x < -5);
        Vector3 landing = default;
        // Records the minion's position on each step until it is destroyed, so the last recorded
        // position is where it landed.
        Assert.True(StepUntil(() => { if (minion != null) landing = minion.transform.position; return minion == null; }, 60));
        // sqrt(104), with 104 being 10 squared plus 2 squared, is about 10.20, so the landing is
        // expected near x -9.10.
        Assert.Equal(-4 - Mathf.Sqrt(104) / 2, landing.x, 2);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AnAcrobatTakesNoHitsAPartisanFindsItsOwnAnimatorAHealerWaitsForAHeartAndAWalkerJumpsAnObstacleOnItsLeft()
    {
        Enemy acrobat = null, partisan = null, walker = null;
        Heart_2_5_3.instance = null; // no heart in this level
        Engine.Build(() =>
        {
            // canBeKilled false keeps the acrobat at 3 health after the hero's Hit1.
            acrobat = Foe<Enemy>(3, e => { e.spotRadius = 0; e.canBeKilled = false; });
            // The partisan starts with no animator; after a step it has one, running at speed 0.
            partisan = Foe<Enemy>(-30, e => { e.partisan = true; e.animator = null; });
            // A healer with no heart in the level is checked only by the final error assertion.
            Foe<Enemy_HealGidral>(-60, e => e.soulsPS = e.gameObject.AddComponent<ParticleSystem>());
            walker = Foe<Enemy>(12, e => e.jumpMask = 1 << Scenes.GroundLayer);
            // A crate 2 tall on the ground layer at x 8 sits between the walker at 12 and the
            // hero, so the walker has to jump it.
            Box("Crate", 8, 1, 1, 2).layer = Scenes.GroundLayer;
        });
        Engine.Step();
        hero.SendMessage("Hit1");
        Assert.Equal(3, acrobat.health);
        Assert.Equal(0f, partisan.animator.speed);
        Assert.True(StepUntil(() => walker.jumped, 60));
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Builds a lob projectile at speed 1 that deals 2 damage and leaves a Splash effect on impact.
    /// </summary>
    GameObject Lob()
    {
        GameObject lob = Prefab("Lob");
        var p = lob.AddComponent<TestProjectile>();
        p.speed = 1; p.mask = 1; p.damage = 2; p.hitEffect = Prefab("Splash");
        return lob;
    }

    [Fact]
    public void ARangedEnemyLobsABurstOntoTheHeroAndAnImpLobsFromAfarButFightsUpClose()
    {
        EnemyRanged thrower = null;
        Enemy_Imp imp = null;
        Engine.Build(() =>
        {
            GameObject lob = Lob();
            // The thrower fires bursts of 2 shots 0.2 apart from a height of 3.
            thrower = Foe<EnemyRanged>(12, e => { e.projectile = lob; e.burstCount = 2; e.burstRate = 0.2f; e.fireRate = 50; e.shootHeight = 3; });
            imp = Foe<Enemy_Imp>(-12, e => { e.projectile = lob; e.distanceToShoot = 15; e.fireRate = 5; e.shootHeight = 3; });
        });
        Engine.Step(15);
        // Three lobs, which equals the thrower's burst of 2 plus one lob from the imp.
        Assert.Equal(3, Count("Lob(Clone)"));
        Assert.Equal(11, thrower.animator.GetInteger("state"));
        Assert.True(StepUntil(() => hero.health < hero.maxHealth, 150));
        Assert.True(StepUntil(() => Count("Lob(Clone)") == 0, 150));
        Assert.Equal(3, Count("Splash(Clone)"));
        // Three lobs at 2 damage each cost the hero 6.
        Assert.Equal(hero.maxHealth - 6, hero.health);

        // Moving the imp close to the hero makes it switch to melee, and lobs plus splashes stay
        // at 3, so it throws no more.
        imp.transform.position = new Vector3(-5, 1.5f, 0);
        Assert.True(StepUntil(() => imp.animator.GetInteger("state") == 2, 300));
        Assert.True(imp.melee);
        Assert.Equal(3, Count("Splash(Clone)") + Count("Lob(Clone)"));
        // Taking 3 damage does not destroy the imp within 150 steps.
        imp.TakeDamage(3, hero.gameObject);
        Engine.Step(150);
        Assert.True(imp != null);
        // With demonAttackEnabled set, Die destroys the imp after one step and adds its scoreValue
        // to the score.
        imp.demonAttackEnabled = true;
        imp.Die();
        Engine.Step();
        Assert.True(imp == null);
        Assert.Equal(imp.scoreValue, ScoreManager.instance.score);
        Assert.Empty(Debug.errors);
    }

    /// <summary>
    /// Builds a straight bullet moving at the given speed.
    /// </summary>
    GameObject Bullet(float speed)
    {
        GameObject bullet = Prefab("Bullet");
        bullet.AddComponent<ProjecTileStraight>().speed = speed;
        return bullet;
    }

    [Fact]
    public void AStraightShooterStandsAndShootsBulletsThatHitTheHeroButStopAtAThinWall()
    {
        EnemyRangedStraight gunner = null;
        Engine.Build(() =>
        {
            GameObject bullet = Bullet(40);
            // The gunner at x 10 shoots only while within 12 of the hero, one bullet per burst.
            gunner = Foe<EnemyRangedStraight>(10, e => { e.projectile = bullet; e.distanceToShoot = 12; e.burstCount = 1; e.fireRate = 1; });
        });
        // Each bullet deals 1, and the gunner never moves from x 10.
        Assert.True(StepUntil(() => hero.health == hero.maxHealth - 1, 30));
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Equal(10, gunner.transform.position.x);
        // A second Build adds a wall 0.1 wide and 4 tall at x 5.1, between the gunner and the
        // hero; over 150 steps no further damage gets through.
        Engine.Build(() => Box("Wall", 5.1f, 2, 0.1f, 4));
        Engine.Step(150);
        Assert.Equal(hero.maxHealth - 1, hero.health);
        Assert.Equal(10, gunner.transform.position.x);
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AHedgehogSneezesAtTheHeroAndShootsWithoutSneezingMidShotAndAPunkShootsOnceThenFights()
    {
        Enemy_Hedgehod hedgehog = null;
        Enemy_PunkWoman punk = null;
        Engine.Build(() =>
        {
            GameObject bullet = Bullet(10);
            // The hedgehog sneezes within 12 for 2 damage and also shoots straight bullets.
            hedgehog = Foe<Enemy_Hedgehod>(10, e => { e.spotRadius = 0; e.projectile = bullet; e.sneezeRadius = 12; e.sneezeDamage = 2; e.sneezeRate = 2; e.shootRate = 5; e.sneezeEffect = Prefab("Sneeze"); });
            punk = Foe<Enemy_PunkWoman>(-10, e => { e.projectile = bullet; e.gameObject.layer = 9; });
        });
        Engine.Step(2);
        // After two steps the hedgehog shows state 10 and the punk state 11 with rangedAttack set.
        Assert.Equal(10, hedgehog.animator.GetInteger("state"));
        Assert.Equal(11, punk.animator.GetInteger("state"));
        Assert.True(punk.rangedAttack);
        hedgehog.SendMessage("Sneeze");
        // A sneeze costs the hero exactly 2 and leaves one Sneeze effect.
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.Equal(1, Count("Sneeze(Clone)"));
        Engine.Step(2);
        // The hedgehog moves to state 11 and stays there through 60 steps, with no sneeze breaking
        // into the shot despite sneezeRate 2.
        Assert.Equal(11, hedgehog.animator.GetInteger("state"));
        Engine.Step(60);
        Assert.Equal(11, hedgehog.animator.GetInteger("state"));
        hedgehog.SendMessage("StopShoot");
        punk.SendMessage("StopShoot");
        // Two bullets are alive after both StopShoot messages.
        Assert.Equal(2, Count("Bullet(Clone)"));
        Assert.True(StepUntil(() => Count("Bullet(Clone)") == 0, 100));
        // 2 from the sneeze plus two bullets at 1 each makes 4.
        Assert.Equal(hero.maxHealth - 4, hero.health);
        // After its shot, the punk moves to state 2 and fires no more bullets.
        Assert.True(StepUntil(() => punk.animator.GetInteger("state") == 2, 200));
        Assert.Equal(0, Count("Bullet(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ADogRushesPastBitingOnceABigDinoKnocksTheHeroGidralsHoldStillToHitAndHealTheHeartAndACrabWakesOnSight()
    {
        Enemy_Dog dog = null;
        Enemy_Dino_big dino = null;
        Enemy_Gidral gidral = null;
        Enemy_HealGidral healer = null;
        Enemy_Crab crab = null;
        Heart_2_5_3 heart = null;
        Engine.Build(() =>
        {
            // The dog can rush at speed 10 and bites within 2.
            dog = Foe<Enemy_Dog>(8, e => { e.canRush = true; e.biteDist = 2; e.speed = 10; });
            // The dino faces left toward the hero and hits for 2.
            dino = Foe<Enemy_Dino_big>(3, e => { e.spotRadius = 0; e.facingRight = false; e.damage = 2; });
            gidral = Foe<Enemy_Gidral>(-6, e => e.rigidbody2D.isKinematic = false);
            heart = Obj("Heart", 60, 5).AddComponent<Heart_2_5_3>();
            heart.gameObject.AddComponent<AudioSource>();
            heart.gameObject.AddComponent<ColorChanger>();
            heart.health = 10;
            // The healer restores the heart at a rate of 0.5.
            healer = Foe<Enemy_HealGidral>(50, e => { e.healingRate = 0.5f; e.soulsPS = e.gameObject.AddComponent<ParticleSystem>(); });
            crab = Foe<Enemy_Crab>(-40);
        });
        // The dog runs through the hero and the gidral, as on layers that don't collide.
        Physics2D.IgnoreCollision(dog.collider2D, hero.collider2D);
        Physics2D.IgnoreCollision(dog.collider2D, gidral.collider2D);
        Engine.Step();
        Assert.True(gidral.heroSpotted && healer.heroSpotted);
        // At x -40 the crab stays in state 11 while the hero is far away.
        Assert.Equal(11, crab.animator.GetInteger("state"));
        // The heart is lowered to 7 so the healer has something to restore.
        heart.health = 7;
        Event(dino, "Hit");
        Assert.Equal(hero.maxHealth - 2, hero.health);
        // Besides the 2 damage, the dino's hit pushes the hero at about 50 on x.
        Assert.Equal(50, hero.rigidbody2D.velocity.x, 0);

        Assert.True(StepUntil(() => dog.rush, 5));
        Assert.True(StepUntil(() => !dog.rush, 150));
        // The rush carries the dog past x -12 with a single bite, so the hero's total loss is the
        // dino's 2 plus 1.
        Assert.True(dog.transform.position.x < -12);
        Assert.Equal(hero.maxHealth - 3, hero.health);
        // The dog turns and rushes again, now facing right.
        Assert.True(StepUntil(() => dog.rush && dog.rightDir, 150));

        // The gidral becomes kinematic while it is hitting, and SetIdle gives it back a dynamic
        // body.
        Assert.True(StepUntil(() => gidral.hitting, 150));
        Assert.True(gidral.rigidbody2D.isKinematic);
        Event(gidral, "SetIdle");
        Engine.Step();
        Assert.False(gidral.rigidbody2D.isKinematic);
        // By now the healer has restored the heart from 7 to 10.
        Assert.Equal(10, heart.health);

        // Putting the crab 10 units from the hero wakes it into state 0.
        crab.transform.position = hero.transform.position + new Vector3(-10, 0.5f, 0);
        Engine.Step();
        Assert.Equal(0, crab.animator.GetInteger("state"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheSpiritJumpsBetweenPointsAndVolleysAtThresholdsGargoylesAndSoulsStrikeAWormAndAnEagleFollow()
    {
        Spirit_4_2 spirit = null;
        Transform[] points = null;
        Enemy hydra = null;
        GameObject souls = null, worm = null;
        Eagle eagle = null;
        Engine.Build(() =>
        {
            points = new[] { Obj("S0", -30, 5).transform, Obj("S1", -20, 5).transform, Obj("S2", -25, 8).transform };
            GameObject lob = Lob();
            // The spirit's host has 5 health, and healthToTeleport below makes it move when health
            // reaches 2.
            Enemy host = Foe<Enemy>(-30, e => { e.spotRadius = 0; e.health = 5; }, 5);
            spirit = host.gameObject.AddComponent<Spirit_4_2>();
            spirit.points = points; spirit.healthToTeleport = new[] { 2 }; spirit.teleportRate = 0.5f;
            spirit.projectile = lob; spirit.shootCount = 2; spirit.fireRate = 0.1f; spirit.markRate = 0.1f; spirit.mark = Prefab("Mark"); spirit.firePoint = points[2];
            GameObject ball = Prefab("Fireball");
            ball.AddComponent<Projectile_EnergyBall>().speed = 1;
            var gargoyle = Obj("Gargoyle", 40, 10).AddComponent<Gargoile>();
            // Three fireballs are expected from this gargoyle.
            gargoyle.count = 3; gargoyle.angle = 1; gargoyle.fireRate = 1; gargoyle.delay = 0.1f; gargoyle.fireBallPrefab = ball;
            hydra = Foe<Enemy>(-3, e => e.spotRadius = 0);
            Obj("Head", -3, 1.5f, hydra.transform).AddComponent<Hydralisk_Helper>();
            souls = Box("Souls", 70, 1, 4, 4, true);
            var march = souls.AddComponent<MarchCreature_Souls>();
            march.souls = souls.AddComponent<ParticleSystem>(); march.damage = 1; march.damageRate = 0.5f; march.count = 5;
            var killer = Obj("Killer", 0, 0).AddComponent<MarchCreatureKiller>();
            killer.creature = souls; killer.effect = Prefab("Puff");
            worm = Obj("Worm", 5, 5);
            // The worm starts at z 3 and later follows the hero on x and y while keeping that z.
            worm.transform.position = new Vector3(5, 5, 3);
            worm.AddComponent<WormFollowHero>();
            eagle = Obj("Eagle", 100, 10).AddComponent<Eagle>();
            eagle.idleWaypoint1 = Obj("E1", 95, 10).transform; eagle.idleWaypoint2 = Obj("E2", 105, 10).transform;
            eagle.destination = Obj("Nest", 130, 20).transform; eagle.graphics = Obj("EagleBody", 100, 10, eagle.transform);
        });
        Engine.Step(20);
        // After 20 steps the spirit is at S1, three fireballs exist and the eagle patrols between
        // 95 and 105.
        Assert.Equal(points[1].position, spirit.transform.position);
        Assert.Equal(3, Count("Fireball(Clone)"));
        Assert.Equal(new Vector3(hero.transform.position.x, hero.transform.position.y, 3), worm.transform.position);
        Assert.InRange(eagle.transform.position.x, 95, 105);
        // Sending Hit to the hydra's second child costs the hero 1.
        hydra.transform.GetChild(1).SendMessage("Hit");
        Assert.Equal(hero.maxHealth - 1, hero.health);

        // Dropping the host to 2 reaches the threshold, so the spirit jumps to S2 and fires
        // shootCount 2 lobs, each after a mark, before its state goes back to 0.
        spirit.GetComponent<Enemy>().health = 2;
        Engine.Step(2);
        Assert.Equal(points[2].position, spirit.transform.position);
        Assert.True(StepUntil(() => spirit.state == 0, 300));
        Assert.Equal(2, Count("Mark(Clone)"));
        Assert.Equal(2, Count("Lob(Clone)"));

        eagle.state = Eagle.State.FlyToDestination;
        // Puts the hero inside the Souls box at x 70, where it takes 1 every 0.5; the total loss
        // of 3 is the hydra's 1 plus 2 from the souls.
        hero.transform.position = new Vector3(70, 1, 0);
        Engine.Step(40);
        Assert.Equal(hero.maxHealth - 3, hero.health);
        // DoBehaviour on the killer destroys the Souls object and leaves one Puff effect.
        GameObject.Find("Killer").SendMessage("DoBehaviour");
        Engine.Step();
        Assert.True(souls == null);
        Assert.Equal(1, Count("Puff(Clone)"));
        // The eagle reaches its nest with its graphics flipped to -1 on x.
        Assert.True(StepUntil(() => eagle.transform.position == eagle.destination.position, 100));
        Assert.Equal(-1, eagle.graphics.transform.localScale.x);
        Assert.Empty(Debug.errors);
    }
}
