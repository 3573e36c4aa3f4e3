/*
 * Sets the hero and enemies against damaging, moving and spawning scenery: acid and hurt zones,
 * trains, the truck chase, cocoons, lasers and mines, falling and burning objects, moving
 * platforms, spawners and pickups. Each test builds its pieces in Engine.Build with the LevelKit
 * builders, moves the hero into place, advances time, and then checks health, counts of clones
 * found by name, positions and flags. Health checks are written as hero.maxHealth minus all damage
 * taken so far, so each figure adds up every hit before it. Tests in which enemy or environment
 * damage occurs check OtherErrors for that damage message instead of requiring Debug.errors to be
 * empty.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HazardTests : LevelKit
{
    [Fact]
    public void TheHeroInAnAcidPoolIsHurtEveryTickAndFallingIntoTheDeathZoneLosesTheLevel()
    {
        Engine.Build(() =>
        {
            // The test expects the hero, left where the fixture placed him, to be inside this 6 by
            // 2 trigger at the origin.
            var acid = Box("Acid", 0, 1, 6, 2, true).AddComponent<Acid>();
            acid.damageRate = 0.5f;
            acid.gameObject.AddComponent<AudioSource>();
        });
        // At a damageRate of 0.5, 30 steps cost the hero 2 health.
        Engine.Step(30);
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.True(GameObject.Find("Acid").audio.isPlaying);
        GroundSkate skate = null;
        // The skate body is built kinematic below the pool; after PossessByPlayer, 50 more steps
        // leave the hero's health unchanged and the skate's at 8.
        Engine.Build(() => skate = Body(Box("Skate", 0, -2, 2, 1, true), true).gameObject.AddComponent<GroundSkate>());
        skate.PossessByPlayer();
        Engine.Step(50);
        Assert.Equal((hero.maxHealth - 2, 8), (hero.health, skate.health));
        // A second pool, of the Acid_2_5 kind, over the same spot takes the skate from 8 to 4 in
        // 50 steps while the hero still loses nothing.
        Engine.Build(() => Box("Acid2", 0, 1, 6, 2, true).AddComponent<Acid_2_5>().damageRate = 0.5f);
        Engine.Step(50);
        Assert.Equal((hero.maxHealth - 2, 4), (hero.health, skate.health));
        // Dropping the hero to (50, -15) must end the game and show LoseScreen within 50 steps.
        hero.transform.position = new Vector3(50, -15, 0);
        Assert.True(StepUntil(() => Game.instance.dead, 50));
        Assert.True(GameObject.Find("LoseScreen").activeSelf);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AcidHurtsEnemiesUnlessOnlyForTheHeroZonesHurtOnceOrOnEveryEntryAndSpraysAndFadingPoolsHitTheHero()
    {
        Enemy bather = null, dry = null;
        GameObject hurt = null, pool = null;
        Acid_1_3 tide = null;
        Engine.Build(() =>
        {
            var acid = Box("EnemyAcid", -20, 1, 4, 2, true).AddComponent<Acid>();
            acid.damageRate = 0.5f;
            var strict = Box("HeroAcid", -30, 1, 4, 2, true).AddComponent<Acid_2_5>();
            // Because of onlyPlayer, Dry standing in this pool ends at 3, while Bather in the
            // plain pool goes from 10 to 8 over 30 steps.
            strict.damageRate = 0.5f; strict.onlyPlayer = true;
            bather = Foe<Enemy>(-20, e => { e.spotRadius = 0; e.rigidbody2D.isKinematic = false; e.health = 10; });
            dry = Foe<Enemy>(-30, e => { e.spotRadius = 0; e.rigidbody2D.isKinematic = false; });
            hurt = Box("Hurt", 0, 1, 2, 2, true);
            // The zone deals 2 on entry; switching its object off and on again counts as a new
            // entry, so the hero loses 2 more.
            hurt.AddComponent<HurtZone>().damage = 2;
            // Touch deals 1 when the hero is moved onto it at x 6, bringing the loss to 5.
            Box("Touch", 6, 1, 1, 2, true).AddComponent<TouchDamage>().damage = 1;
            var spray = Obj("Spray", 30, 1).AddComponent<AcidSpays>();
            spray.point = Obj("Nozzle", 20, 1, spray.transform).transform;
            spray.point.forward = Vector3.left;
            // The spray sits at x 30, with its nozzle child at x 20 pointing left; with the hero
            // at x 12 it costs him 1 more over 50 steps, taking the loss to 6, and leaves no Warm
            // clones behind.
            spray.rate = 5; spray.offset = 0.5f; spray.mask = 1; spray.damage = 1;
            spray.warmEffect = Prefab("Warm"); spray.effect = Prefab("Jet");
            pool = Box("Pool", 40, 1, 2, 2, true);
            var fading = pool.AddComponent<Acid_1_5>();
            // With time 3.2 the pool fades: its sprite alpha drops below 1 within 10 steps, it
            // hurts the hero twice more at rate 0.5 (loss 8), and it is destroyed within 60 steps.
            fading.damageRate = 0.5f; fading.time = 3.2f;
            pool.AddComponent<AudioSource>();
            pool.AddComponent<SpriteRenderer>();
            tide = Obj("Tide", 50, 0).AddComponent<Acid_1_3>();
            tide.waypoint = new[] { Obj("W", 53, 0).transform };
            tide.loop = false;
        });
        Engine.Step(30);
        Assert.Equal(8, bather.health);
        Assert.Equal(3, dry.health);
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.Equal(3f / 1.15f, hero.speedlimit, 3);
        hurt.SetActive(false);
        hurt.SetActive(true);
        Engine.Step(2);
        hero.transform.position = new Vector3(6, 1, 0);
        Engine.Step(20);
        Assert.Equal(hero.maxHealth - 4 - 1, hero.health);
        Engine.Step(30);
        Assert.Equal(0, hero.speedlimit);

        hero.transform.position = new Vector3(12, 1, 0);
        Engine.Step(50);
        Assert.Equal(hero.maxHealth - 5 - 1, hero.health);
        Assert.Equal(0, Count("Warm(Clone)"));
        hero.transform.position = new Vector3(40, 1, 0);
        Engine.Step(10);
        Assert.True(pool.GetComponent<SpriteRenderer>().color.a < 1);
        Engine.Step(50);
        Assert.Equal(hero.maxHealth - 6 - 2, hero.health);
        // Comparing to null uses the engine's equality, which is true for a destroyed object.
        Assert.True(pool == null);
        Assert.Empty(OtherErrors("dmg from bot or env!"));
    }

    [Fact]
    public void TrainsComeOnlyWhileTheHeroIsInTheirZoneAndHitHimAndATrickOpensATearAhead()
    {
        TrainsZone zone = null;
        Engine.Build(() =>
        {
            GameObject train = Prefab("Train", 4);
            // The train's collider is a trigger, so trains pass over the hero rather than block
            // him.
            train.GetComponent<BoxCollider2D>().isTrigger = true;
            train.AddComponent<Train>().damage = 4;
            train.AddComponent<TearInteractor>();
            zone = Box("Rails", -40, 1, 10, 4, true).AddComponent<TrainsZone>();
            zone.gameObject.AddComponent<AudioSource>();
            zone.trainPrefab = train; zone.iconPrefab = Prefab("TrainIcon"); zone.tearPrefab = Prefab("Tear");
            // The spawn points lie 50 units either side of the zone's centre at x -40.
            zone.spawnPointL = Obj("Left", -90, 1).transform; zone.spawnPointR = Obj("Right", 10, 1).transform;
            zone.spawnRate = 5.5f;
        });
        // For 300 steps the hero is outside the zone, and no train appears.
        Engine.Step(300);
        Assert.Equal(0, Count("Train(Clone)"));
        hero.transform.position = new Vector3(-40, 1, 0);
        Engine.Step(2);
        Assert.True(zone.on);
        Assert.Same(zone.gameObject, hero.interactionObject);
        // DoTrick places a Tear 10 units to the right of the zone, at x -30.
        zone.SendMessage("DoTrick");
        Assert.Equal(-30, GameObject.Find("Tear(Clone)").transform.position.x);
        Assert.True(StepUntil(() => Count("Train(Clone)") == 1, 300));
        Assert.Equal(1, Count("TrainIcon(Clone)"));
        Assert.True(StepUntil(() => hero.health == hero.maxHealth - 2, 100));
        Assert.True(zone.audio.isPlaying);
        // At x -20 the hero is outside the zone's 10-wide box, from -45 to -35; the zone must
        // switch off and clear every train and icon within 400 steps.
        hero.transform.position = new Vector3(-20, 1, 0);
        Engine.Step(400);
        Assert.False(zone.on);
        Assert.Equal(0, Count("Train(Clone)") + Count("TrainIcon(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TruckStagesRunTheirWavesWhileTheTubesFireAndFadeZonesSendTheTruckBackAndTheTruckBreaksBlocksAndRunsTheHeroDown()
    {
        Shosse_Truck_Stages stages = null;
        Shosse_Truck_Tubes tubes = null;
        GameObject a = null, b = null, block = null, cars = null;
        Transform chase = null;
        Engine.Build(() =>
        {
            tubes = Obj("Tubes", 60, 5).AddComponent<Shosse_Truck_Tubes>();
            Obj("Light", 60, 5, tubes.transform).AddComponent<SpriteRenderer>();
            tubes.appearSpeed = 10; tubes.fadeSpeed = 1; tubes.shootCount = 1; tubes.shootRate = 100;
            tubes.firePoints = new[] { tubes.transform }; tubes.truckMiddle = tubes.transform;
            tubes.upProjectiles = Prefab("Up"); tubes.fallProjectiles = Prefab("Fall"); tubes.shootEffect = Prefab("Fire");
            stages = Obj("Stages", 60, 0).AddComponent<Shosse_Truck_Stages>();
            // All three waits are 0.1 s, so the stages move through their sequence in few steps.
            stages.tubes = tubes; stages.wait1Time = stages.wait2Time = stages.wait3Time = 0.1f;
            a = Obj("WaveA", 61, 0); b = Obj("WaveB", 62, 0);
            // Two waves with one enemy each; destroying a wave's enemies brings the next wave, and
            // after the last one the block goes.
            stages.waves = new[] { new Shosse_Truck_Stages.Wave { enemies = new[] { a } }, new Shosse_Truck_Stages.Wave { enemies = new[] { b } } };
            foreach (string n in new[] { "StartScene", "EndScene" })
            {
                var scene = Obj(n, 60, 0).AddComponent<CutScene_Points>();
                // With onStart false, the cut scenes wait for the stages to start them; at speed
                // 100 each reaches its point at y 5 quickly.
                scene.onStart = false; scene.speed = 100; scene.points = new[] { Obj(n + "Point", 60, 5).transform };
                if (n == "StartScene") stages.startCutScene = scene; else stages.endCutScene = scene;
            }
            block = stages.block = Obj("Block", 70, 0);
            cars = stages.nextCars = Obj("NextCars", 0, 0);
            cars.AddComponent<Enable_Event>();
            var control = Obj("Control", 0, -100).AddComponent<LevelControl_2_1_New>();
            chase = control.truck = Obj("ChaseTruck", 100, 1).transform;
            control.truckSpeed = 5;
            Box("HideZone", 8, 1, 1, 4, true).AddComponent<TruckZone>().hide = true;
            Box("ReturnZone", 12, 1, 1, 4, true).AddComponent<TruckZone>().point = Obj("ReturnPoint", 20, 1).transform;
            var truck = Box("Truck", -40, 1.5f, 3, 3, true).AddComponent<Shosse_Truck>();
            truck.speed = 10; truck.rayDist = 3;
            for (int i = 0; i < 2; i++) Box("RoadBlock", -36 + i, 1.5f, 0.5f, 3).AddComponent<Shosse_Block>().breakEffect = Prefab("Rubble");
        });
        // DoBehaviour starts the stages; one step later neither wave is active, and the first wave
        // comes only after the start, with hero movement blocked meanwhile.
        stages.SendMessage("DoBehaviour");
        Engine.Step();
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.True(StepUntil(() => a.activeSelf, 200));
        Assert.True(hero.blockMovement);
        // With shootCount 1, the tubes fire one Up projectile during the waves.
        Assert.True(StepUntil(() => Count("Up(Clone)") == 1, 50));
        Object.Destroy(a);
        Engine.Step(2);
        Assert.True(b.activeSelf);
        Object.Destroy(b);
        // After the last wave the block is deactivated, the tubes have sent one Fall projectile,
        // the next cars stay inactive and the light's alpha is near 0.9.
        Assert.True(StepUntil(() => !block.activeSelf, 300));
        Assert.Equal(1, Count("Fall(Clone)"));
        Assert.False(cars.activeSelf);
        Assert.Equal(0.9f, tubes.lights[0].color.a, 1);

        // The chase truck moves right from x 100 at truckSpeed 5.
        Assert.True(chase.position.x > 100);
        // HideZone sits at x 8; with the hero in it, the truck's x falls between two samples taken
        // 5 steps apart.
        hero.transform.position = new Vector3(8, 1, 0);
        Engine.Step(5);
        float x = chase.position.x;
        Engine.Step(5);
        Assert.True(chase.position.x < x);
        // ReturnZone at x 12 moves the truck to its return point at x 20.
        hero.transform.position = new Vector3(12, 1, 0);
        Engine.Step(2);
        Assert.Equal(20, chase.position.x, 0);

        // The road truck at x -40 drives right at speed 10 through the two blocks at -36 and -35,
        // leaving two Rubble clones, and kills the hero placed at (0, 1) within 300 steps.
        hero.transform.position = Vector3.up;
        Assert.True(StepUntil(() => Game.instance.dead, 300));
        Assert.Equal(0, Count("RoadBlock"));
        Assert.Equal(2, Count("Rubble(Clone)"));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ACocoonSpawnerGrowsACocoonAgainAfterEachOneWhoseWobbleStaysBoundedUntilItHatchesOrBurstsOnHits()
    {
        CoconSpawner spawner = null;
        Engine.Build(() =>
        {
            GameObject cocoon = Prefab("Cocoon", 1);
            Body(cocoon, gravity: 0);
            var c = cocoon.AddComponent<Cocon>();
            c.rotatePower = 10; c.rotateSpeed = 100; c.shakePower = 0.1f; c.shakeSpeed = 1; c.timeToExplode = 1; c.dist = 8; c.health = 2;
            c.enemy = Prefab("Hatchling"); c.effect = Prefab("Goo"); c.prefabs = new[] { Prefab("Shell") };
            spawner = Obj("Nest", 5, 6).AddComponent<CoconSpawner>();
            spawner.coconPrefab = cocoon; spawner.point = Obj("NestPoint", 5, 6, spawner.transform).transform;
            // Cocoons grow at the nest point at speed 7; the nest can be damaged and has health 1,
            // and hidePos lifts it 2 units when it hides.
            spawner.growSpeed = 7; spawner.waitToSpawn = 0.5f; spawner.on = spawner.canBeDamaged = true; spawner.health = 1; spawner.hidePos = Vector3.up * 2;
        });
        Engine.Step();
        GameObject first = spawner.go;
        // One step after building, the first cocoon is still small (x scale below 0.7) and its
        // Cocon is disabled; it is enabled within 15 more steps.
        Assert.True(first.transform.localScale.x < 0.7f);
        Assert.False(first.GetComponent<Cocon>().enabled);
        Engine.Step(15);
        Assert.True(first.GetComponent<Cocon>().enabled);
        float widest = 0;
        for (int i = 0; i < 40 && first; i++)
        {
            Engine.Step();
            // DeltaAngle(0, z) turns the 0 to 360 euler angle into a signed offset, so a swing to
            // either side counts by its size; the widest swing must lie between 1 and 10 degrees.
            if (first) widest = Mathf.Max(widest, Mathf.Abs(Mathf.DeltaAngle(0, first.transform.eulerAngles.z)));
        }
        Assert.InRange(widest, 1, 10);
        // The first cocoon then hatches: it is destroyed and one Hatchling appears.
        Assert.True(StepUntil(() => first == null, 30));
        Assert.Equal(1, Count("Hatchling(Clone)"));
        // The spawner then grows a new cocoon, a different object from the first.
        Assert.True(StepUntil(() => spawner.go != null && spawner.go != first, 30));
        // Damage 2 matches the cocoon's health of 2, so it bursts, leaving one Shell and taking
        // the Goo count to 2.
        spawner.go.SendMessage("TakeDamageWorld", 2);
        Engine.Step();
        Assert.Equal(1, Count("Shell(Clone)"));
        Assert.Equal(2, Count("Goo(Clone)"));
        // Damage 1 on the nest, which has health 1, turns it off.
        spawner.SendMessage("TakeDamageWorld", 1);
        Assert.False(spawner.on);
        spawner.StartHide();
        Engine.Step(100);
        // Hiding lifts the nest from y 6 by the 2 units of hidePos, to y 8.
        Assert.Equal(8, spawner.transform.position.y, 3);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ALaserBurnsTheHeroAtItsRateARandomShooterFlashesAFakeThenARealBeamAndMinesRollAtTheHeroAndBlow()
    {
        Laser laser = null;
        RollingMineSpawner spawner = null;
        Engine.Build(() =>
        {
            laser = Obj("Laser", -20, 1).AddComponent<Laser>();
            laser.gameObject.AddComponent<LineRenderer>();
            // The mask bits are shared by the beam and its effect; with rate 0.5 and damage 1, 30
            // steps cost the hero 2 health.
            laser.mask = laser.EffectMask = 1; laser.width = 1; laser.hitEffect = Prefab("Burn");
            var burn = laser.gameObject.AddComponent<LaserDamage>();
            burn.damage = 1; burn.rate = 0.5f;
            var fading = Obj("FadingLaser", -80, 1).AddComponent<Laser>();
            fading.gameObject.AddComponent<LineRenderer>();
            // With DestroyOverTime and time 0.2, the fading laser is gone within the 30 steps.
            fading.DestroyOverTime = true; fading.time = 0.2f; fading.width = 1;
            var shooter = Obj("LaserGun", -60, 1).AddComponent<RandomLaserShooter>();
            // A 0.1 s rate and 0.2 s for both the fake and the real beam.
            shooter.rate = new Vector2(0.1f, 0.1f); shooter.fakeLaserTime = shooter.laserTime = 0.2f;
            shooter.fakeLaser = Prefab("FakeBeam"); shooter.laser = Prefab("Beam");
            GameObject mine = Prefab("Mine");
            mine.AddComponent<CircleCollider2D>().radius = 0.5f;
            Body(mine);
            var m = mine.AddComponent<RollingMine>();
            m.maxSpeed = 5; m.acceleration = 20; m.lifeTime = 10; m.checkDist = 1; m.groundDist = 1; m.groundMask = 1 << Scenes.GroundLayer;
            m.explosion = Prefab("Blast");
            m.explosion.AddComponent<ExplosionDamage>().dist = 2;
            m.explosion.GetComponent<ExplosionDamage>().damage = 2;
            spawner = Obj("MineNest", 12, 1).AddComponent<RollingMineSpawner>();
            // The nest at x 12 has a checkDist of 13, which reaches the hero; it releases its 2
            // mines and is destroyed.
            spawner.prefab = mine; spawner.count = 2; spawner.checkDist = 13; spawner.timeToExplode = 0.2f; spawner.rotatePower = 5; spawner.rotateSpeed = 50;
        });
        Engine.Step(30);
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.Equal(-1, laser.GetComponent<LineRenderer>().positions[1].x, 3);
        Assert.Null(GameObject.Find("FadingLaser"));
        Assert.Equal(2, Count("Mine(Clone)"));
        Assert.True(spawner == null);
        GameObject.Find("LaserGun").SendMessage("DoBehaviour");
        // After DoBehaviour a fake beam shows within 8 steps, and 10 steps later it has been
        // replaced by one real beam.
        Engine.Step(8);
        Assert.Equal(1, Count("FakeBeam(Clone)"));
        Engine.Step(10);
        Assert.Equal(0, Count("FakeBeam(Clone)"));
        Assert.Equal(1, Count("Beam(Clone)"));
        // Destroying the laser ends its burn, so the later loss of 4 comes from the two mines'
        // blasts of 2 each; by then the real beam is gone too.
        Object.Destroy(laser.gameObject);
        Assert.True(StepUntil(() => Count("Mine(Clone)") == 0, 300));
        Assert.Equal(2, Count("Blast(Clone)"));
        Assert.Equal(0, Count("Beam(Clone)"));
        Assert.Equal(hero.maxHealth - 2 - 4, hero.health);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AStalactiteShakesFallsOnTheHeroOnceAndBreaksDropsSplashAPressCyclesAndACometDropsAnEnemy()
    {
        Staloktit spike = null;
        Press_3_1 press = null;
        Engine.Build(() =>
        {
            spike = Box("Stalactite", 0, 8, 0.5f, 1, true).AddComponent<Staloktit>();
            // Shifting 1 by the ground layer index sets that single layer bit; the spike shakes
            // for 0.2 s, then falls at speed 20 and deals 2.
            spike.breakTime = 0.2f; spike.shakePower = 0.01f; spike.fallSpeed = 20; spike.damage = 2; spike.mask = 1 << Scenes.GroundLayer; spike.hitEffect = Prefab("Shards");
            var drop = Obj("Drop", -10, 3).AddComponent<WaterDrop>();
            drop.mask = 1 << Scenes.GroundLayer; drop.hitPrefab = Prefab("Splash");
            press = Obj("Press", -20, 1).AddComponent<Press_3_1>();
            press.gameObject.AddComponent<AudioSource>();
            press.offset = 3; press.upSpeed = 10; press.downSpeed = 20; press.waitTime = 0.2f;
            var comets = Obj("CometSpawn", -30, 0).AddComponent<CometSpawn>();
            comets.time = 0.5f; comets.enemy = Prefab("Alien");
            comets.cometPrefab = Prefab("Comet");
            comets.cometPrefab.AddComponent<Comet>().explosionPrefab = Prefab("Crater");
        });
        // DoBehaviour starts both the stalactite and the comet spawner; the comet appears at once
        // above y 80.
        spike.SendMessage("DoBehaviour");
        GameObject.Find("CometSpawn").SendMessage("DoBehaviour");
        Assert.True(GameObject.Find("Comet(Clone)").transform.position.y > 80);
        Engine.Step(10);
        // After 10 steps the stalactite is breaking; it then falls on the hero for 2 damage and is
        // destroyed, leaving one Shards clone.
        Assert.Equal(Staloktit.States.breaking, spike.state);
        Assert.True(StepUntil(() => spike == null, 60));
        // The water drop, starting at y 3, splashes once on the ground and removes itself.
        Assert.Equal(1, Count("Splash(Clone)"));
        Assert.Equal(0, Count("Drop"));
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.Equal(1, Count("Shards(Clone)"));
        Assert.True(StepUntil(() => Count("Alien(Clone)") == 1, 30));
        // The alien appears exactly at the spawner's position once the comet lands, leaving one
        // crater and no comet.
        Assert.Equal(new Vector3(-30, 0, 0), GameObject.Find("Alien(Clone)").transform.position);
        Assert.Equal(1, Count("Crater(Clone)"));
        Assert.Equal(0, Count("Comet(Clone)"));
        // The press rises by its offset of 3 from y 1 toward 4, then comes back down to near 1.
        Assert.True(StepUntil(() => press.transform.position.y > 3.9f, 40));
        Assert.True(StepUntil(() => press.transform.position.y < 1.1f, 40));
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AFireballOrbitsThenKillsWhatItHitsBurningThingsLightExplosivesThatBlastAndIslandsBlowUnderfoot()
    {
        FireBall ball = null;
        Enemy target = null, near = null;
        Flamable_Object tinder = null;
        Explosive_Obj barrel = null;
        GameObject island = null, roller = null;
        Engine.Build(() =>
        {
            ball = Box("Fireball", 32, 3, 0.5f, 0.5f, true).AddComponent<FireBall>();
            // Until launched, the ball circles its origin at distance 0.5 with speed 5, which the
            // check after 5 steps confirms to 3 digits.
            ball.origin = new Vector3(30, 1.5f, 0); ball.distance = 0.5f; ball.speed = 5; ball.dir = Vector3.right; ball.launchSpeed = 20; ball.damageRadius = 2;
            target = Foe<Enemy>(40, e => { e.spotRadius = 0; e.rigidbody2D.isKinematic = false; });
            tinder = Obj("Tinder", -10, 1).AddComponent<Flamable_Object>();
            tinder.gameObject.AddComponent<SpriteRenderer>();
            tinder.appeared = true; tinder.fireTime = 2.5f; tinder.damage = 1; tinder.range = 3; tinder.fireEffect = Prefab("Flames");
            near = Foe<Enemy>(-11, e => { e.spotRadius = 0; e.health = 10; });
            barrel = Obj("Barrel", -12, 1).AddComponent<Explosive_Obj>();
            barrel.time = 1.5f; barrel.timeToBlink = 0.5f; barrel.Damage = 2; barrel.range = 13; barrel.fireEffect = Prefab("Fuse"); barrel.explodeEffect = Prefab("Boom");
            barrel.objs = new[] { Obj("Crate", -13, 1) };
            barrel.spot = Obj("Spot", -12, 2).AddComponent<Flamable_Object>();
            barrel.spot.gameObject.AddComponent<SpriteRenderer>();
            barrel.spot.gameObject.SetActive(false);
            tinder.objsToIgnite = new[] { barrel };
            Obj("Timer", -50, 1).AddComponent<ExplodeOverTimer>().time = 0.5f;
            GameObject.Find("Timer").GetComponent<ExplodeOverTimer>().explosion = Prefab("Pop");
            island = Box("Island", 60, 3, 4, 1);
            var blow = island.AddComponent<ExplodingIslands>();
            blow.angle = 30; blow.time = 0.5f; blow.objs = new[] { Obj("Palm", 60, 4) };
            roller = Obj("Roller", -40, 1);
            roller.transform.forward = Vector3.left;
            roller.AddComponent<CircleCollider2D>().radius = 0.5f;
            Body(roller);
            var r = roller.AddComponent<RollingProjectile>();
            r.maxSpeed = 5; r.acceleration = 50; r.lifeTime = 0.5f; r.groundDist = 1; r.groundMask = 1 << Scenes.GroundLayer; r.explosion = Prefab("Pop");
        });
        Engine.Step(5);
        Assert.Equal(0.5f, Vector3.Distance(ball.transform.position, ball.origin), 3);
        // A hit of 1 on the barrel activates its spot object.
        barrel.TakeDamageWorld(1);
        Assert.True(barrel.spot.gameObject.activeSelf);
        ball.Launch();
        // Igniting the tinder, whose objsToIgnite lists the barrel, turns the barrel on at once.
        tinder.Ignite();
        Assert.True(barrel.on);
        // The hero is placed above the island at x 60, which must blow up and be gone within 30
        // steps of the target's death.
        hero.transform.position = new Vector3(60, 6, 0);
        // The launched ball must kill the target at x 40 and be destroyed.
        Assert.True(StepUntil(() => target.died, 50));
        Assert.True(ball == null);
        Engine.Step(30);
        Assert.True(island == null);
        // The roller at x -40 faces left, rolls past x -41 and is destroyed after its 0.5 s life;
        // its Pop and the timer's make two Pop clones.
        Assert.True(roller == null);
        Assert.True(roller.transform.position.x < -41);
        Assert.Equal(2, Count("Pop(Clone)"));
        // At x 0 the hero is 12 units from the barrel at x -12, inside its range of 13.
        hero.transform.position = new Vector3(0, 1, 0);
        Assert.True(StepUntil(() => barrel == null, 60));
        Assert.Equal(hero.maxHealth - 2, hero.health);
        // Near, at x -11, starts at 10: when the barrel blows it has lost 1 to the tinder's fire
        // and 2 to the blast, giving 7, and by the time the tinder burns out it has lost 1 more,
        // giving 6.
        Assert.Equal(10 - 1 - 2, near.health);
        // The blast also removes the Crate in objs and the Fuse effect, and leaves one Boom.
        Assert.Equal(0, Count("Crate") + Count("Fuse(Clone)"));
        Assert.Equal(1, Count("Boom(Clone)"));
        Assert.True(StepUntil(() => tinder == null, 60));
        Assert.Equal(10 - 2 - 2, near.health);
        Assert.Empty(OtherErrors("dmg from bot or env!"));
    }

    [Fact]
    public void MovingSceneryBobsSwingsRollsAndCarriesWhatStandsOnItALiftRisesOnATrickAndAConveyorShipsItems()
    {
        GameObject bob = null, wagon = null, rider = null, wheel = null, rails = null;
        Lift lift = null;
        Engine.Build(() =>
        {
            bob = Obj("Bob", -30, 5);
            // With speed 1 and offset 2, the bob is near y 5.5 after 25 steps.
            var lev = bob.AddComponent<Levitating>(); lev.speed = 1; lev.offset = 2;
            wagon = Box("Wagon", -40, 2, 4, 1);
            // The wagon climbs at speed 2, so its y equals 2 + 2 × Time.time.
            var w = wagon.AddComponent<Wagon>(); w.speed = 2; w.l = 4;
            wheel = Obj("Wheel", 0, 0, wagon.transform);
            wheel.AddComponent<LM_Wheels>().rotationSpeed = 10;
            rider = Obj("Rider", -40, 3);
            // With dist 1 and mask 1, the rider stays 1 unit above the wagon it stands on.
            var carried = rider.AddComponent<GroundTransfomation>(); carried.dist = 1; carried.mask = 1;
            var ledge = Box("Ledge", -50, 2, 4, 1).AddComponent<Wagon>(); ledge.speed = 1; ledge.l = 4;
            // The lift at x 3, with useRadius 4, is close enough to the hero to become his
            // interaction object.
            lift = Obj("Lift", 3, 0).AddComponent<Lift>();
            lift.speed = 2; lift.l = 5; lift.useRadius = 4;
            var belt = Obj("Belt", -60, 1).AddComponent<Conveer>();
            // The belt ships a Box every 0.1 s at speed 5; one exists right after the trick and is
            // gone by the time the lift reaches y 5.
            belt.go = new[] { Prefab("Box") }; belt.rate = new Vector2(0.1f, 0.1f); belt.speed = 5; belt.offset = Vector3.right * 2;
            rails = Obj("Rails", -70, 0);
            Obj("Rail", -70, 0, rails.transform).AddComponent<SpriteRenderer>();
            // The rail's texture offset scrolls at 0.5 per second and wraps at 1, giving Time.time
            // × 0.5 % 1.
            rails.AddComponent<Rails_1_5>().speed = 0.5f;
        });
        Engine.Step(25);
        Assert.Equal(5.5f, bob.transform.position.y, 1);
        Assert.Equal(2 + Time.time * 2, wagon.transform.position.y, 3);
        Assert.Equal(wagon.transform.position.y + 1, rider.transform.position.y, 0);
        Assert.NotEqual(0, wheel.transform.eulerAngles.z);
        Assert.Equal(Time.time * 0.5f % 1, rails.transform.GetChild(0).GetComponent<Renderer>().material.mainTextureOffset.x, 3);
        Assert.Same(lift.gameObject, hero.interactionObject);
        lift.SendMessage("DoTrick");
        GameObject box = GameObject.Find("Box(Clone)");
        Assert.True(box != null);
        Assert.True(StepUntil(() => lift.transform.position.y == 5, 30));
        Assert.True(box == null);
        // The rider moves with the ground he steps onto, and with none in the air.
        Transform ledge = GameObject.Find("Ledge").transform;
        // Placed 1 unit above the moving ledge, the rider is still 1 unit above it 5 steps later.
        rider.transform.position = ledge.position + Vector3.up;
        Engine.Step(5);
        Assert.Equal(0, Vector3.Distance(ledge.position + Vector3.up, rider.transform.position), 1);
        // In the air at y 30, with nothing below, the rider is left exactly where he was placed.
        rider.transform.position = Vector3.up * 30;
        Engine.Step(5);
        Assert.Equal(Vector3.up * 30, rider.transform.position);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PlatformsUnderTheHeroLaunchSinkTiltBounceOrLetHimThroughAndZonesForceHisStanceAndCarryHim()
    {
        GameObject raft = null, tilt = null, wall = null;
        // The hero is settled on the ground and sent StopLanding before the zones are built.
        StepUntil(() => hero.grounded);
        hero.SendMessage("StopLanding");
        Engine.Build(() =>
        {
            Box("Force", 0, 1, 2, 2, true).AddComponent<ForceStateZone>();
            Box("Jump", 10, 1, 2, 2, true).AddComponent<JumpPlatform>().power = 15;
            raft = Box("Raft", 30, 3, 4, 1);
            var f = raft.AddComponent<floating>(); f.downSpeed = 1; f.recoverSpeed = 5;
            tilt = Box("Tilt", 40, 3, 6, 1);
            tilt.AddComponent<RotatingPlatform>().rotateParams = new RotatingPlatform.RotateParams();
            wall = Box("Loop", 50, 2, 1, 4);
            wall.AddComponent<loop>();
            var shroom = Box("Mushroom", 60, 2, 2, 1).AddComponent<MushRoom>();
            shroom.force = 10; shroom.angle = 45; shroom.restoreSpeed = 1; shroom.squezeY = 0.5f; shroom.yOffset = 1;
            Box("Wind", 70, 1, 4, 2, true).AddComponent<MovePlayerZone>().dir = Vector3.right * 50;
        });
        // In the force zone the hero is changing state and cannot change it himself; after OnLegs,
        // the jump platform at x 10 restores canChangeState and, with power 15, launches him
        // upward faster than 10.
        Engine.Step(2);
        Assert.True(hero.changingState);
        Assert.False(hero.canChangeState);
        hero.SendMessage("OnLegs");
        hero.transform.position = new Vector3(10, 1, 0);
        Engine.Step(2);
        Assert.True(hero.canChangeState);
        Assert.True(hero.rigidbody2D.velocity.y > 10);

        hero.transform.position = new Vector3(30, 5, 0);
        hero.rigidbody2D.velocity = Vector2.zero;
        Engine.Step(40);
        // Under the hero the raft sinks below 2.9 in 40 steps; once he is moved to the tilt, it
        // recovers to exactly 3 within 60 steps at recoverSpeed 5.
        Assert.True(raft.transform.position.y < 2.9f);
        hero.transform.position = new Vector3(41, 5, 0);
        Engine.Step(60);
        Assert.Equal(3, raft.transform.position.y, 3);
        // The hero stands 1 unit right of the tilt's centre at x 40, tipping it past -0.5 degrees.
        Assert.True(Mathf.DeltaAngle(0, tilt.transform.eulerAngles.z) < -0.5f);

        // Near the loop wall at x 50, the hero at x 52 turns its collider into a trigger, and at x
        // 45 it becomes solid again.
        hero.transform.position = new Vector3(52, 1, 0);
        Engine.Step(3);
        Assert.True(wall.collider2D.isTrigger);
        hero.transform.position = new Vector3(45, 1, 0);
        Engine.Step(3);
        Assert.False(wall.collider2D.isTrigger);

        hero.transform.position = new Vector3(60, 4, 0);
        hero.rigidbody2D.velocity = Vector2.zero;
        // Dropped from y 4, the hero squeezes the mushroom's y scale below 1 within 30 steps.
        Assert.True(StepUntil(() => GameObject.Find("Mushroom").transform.localScale.y < 1, 30));
        hero.transform.position = new Vector3(69, 1, 0);
        // With useGroundVelocity set, the wind zone's push of 50 to the right carries the hero
        // past x 69.5 within 30 steps.
        hero.useGroundVelocity = true;
        Engine.Step(30);
        Assert.True(hero.transform.position.x > 69.5f);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void SpawnersDropAndGenerateInWavesPickupsGiveAmmoEnergySoulsAndHealthAndAReflectedShotHitsItsOwner()
    {
        GameObject a = null, b = null, done = null, spawner = null;
        Enemy owner = null;
        PlayerTarget turret = null;
        Engine.Build(() =>
        {
            var once = Obj("Sower", -30, 5).AddComponent<ObjectSpawner>();
            once.prefab = Prefab("Seed"); once.rate = 0.1f; once.once = true;
            var waves = Obj("Waves", -40, 0).AddComponent<ObjectSpawnerByOne>();
            a = Obj("A", -40, 0, Obj("Group0", -40, 0, waves.transform).transform);
            b = Obj("B", -41, 0, Obj("Group1", -41, 0, waves.transform).transform);
            waves.objects = new[] { new ObjectSpawnerByOne.Item { objs = new[] { a } }, new ObjectSpawnerByOne.Item { objs = new[] { b } } };
            var after = Obj("After", 0, 0).AddComponent<Enable_Event>();
            after.enable = true; after.target = done = Obj("Done", 0, 0);
            done.SetActive(false);
            waves.sendTo = after.gameObject; waves.sendDoBehaviour = true;
            var drops = (spawner = Obj("Dropper", 8, 3)).AddComponent<DropsSpawner>();
            drops.prefab = Prefab("Loot"); drops.count = 2; drops.rate = 0.2f; drops.health = 2; drops.useRange = true; drops.dieParticles = Prefab("Dust");
            var gen = Obj("Generator", -50, 3).AddComponent<BoxGenerator>();
            gen.box = Prefab("Crate"); gen.spawnRate = 0.2f; gen.boxLife = 0.3f;
            Box("Ammo", 0, 1, 1, 1, true).AddComponent<PilaAmmo>().ammoCount = 3;
            Box("Orb", 0, 1, 1, 1, true).AddComponent<EnergyPick>().count = 2;
            var zone = Box("EnergyZone", 0, 1, 4, 4, true).AddComponent<EnergyZone>();
            zone.rate = 0.5f; zone.count = 1;
            var souls = Box("Spirit", 0, 1, 1, 1, true).AddComponent<SoulsPoint>();
            souls.scores = new Vector2(5, 6); souls.effect = Prefab("Glow");
            var cat = Box("KoolCat", 0, 2.5f, 1, 1).AddComponent<KoolCat>();
            cat.hpAdd = 10; cat.effect = Prefab("Purr");
            owner = Foe<Enemy>(12, e => e.spotRadius = 0);
            turret = Obj("Turret", 0, 8).AddComponent<PlayerTarget>();
            turret.speed = 10; turret.limit = 181;
        });
        // Health is lowered to 5 before the pickups run; after 30 steps it is 6.
        hero.health = 5;
        Engine.Step(30);
        // The four pickups sit on the hero at the origin, and all of them are removed once
        // collected.
        Assert.Equal(3, hero.shootParams.ammo);
        Assert.Equal(4, HeroStats.instance.energy);
        Assert.Equal(5, ScoreManager.instance.souls);
        Assert.Equal(6, hero.health);
        Assert.Equal(0, Count("Ammo") + Count("Orb") + Count("Spirit") + Count("KoolCat"));
        // With once set, the sower spawns a single Seed.
        Assert.Equal(1, Count("Seed(Clone)"));
        Assert.Equal(4, Count("Loot(Clone)"));
        Assert.Equal(1, Count("Crate(Clone)"));
        // The turret, 8 units above the hero, turns its up vector to point straight down.
        Assert.Equal(-1, turret.transform.up.y, 1);
        Assert.True(a.activeSelf);
        Assert.False(b.activeSelf);
        // Destroying the only object of the first group brings the second; destroying that one
        // sends DoBehaviour to After, which shows Done.
        Object.Destroy(a);
        Engine.Step(2);
        Assert.True(b.activeSelf);
        Object.Destroy(b);
        Engine.Step(3);
        Assert.True(done.activeSelf);
        // Done, switched off again, stays off, so the spawner does not repeat its signal.
        done.SetActive(false);
        Engine.Step(2);
        Assert.False(done.activeSelf);
        // Damage 2 matches the dropper's health of 2, destroying it and leaving one Dust.
        spawner.SendMessage("TakeDamageWorld", 2);
        Engine.Step();
        Assert.True(spawner == null);
        Assert.Equal(1, Count("Dust(Clone)"));

        GameObject shot = null;
        Engine.Build(() =>
        {
            shot = Obj("Shot", 3, 1.5f);
            // The shot flies left at speed 5 from x 3 toward the hero; off the skate, his trick
            // knocks it back to its owner at x 12, which ends at 2 health.
            shot.transform.forward = Vector3.left;
            var ball = shot.AddComponent<Projectile_EnergyBall>();
            ball.owner = owner.gameObject; ball.speed = 5; ball.damage = 1; ball.mask = 1; ball.canBeHitted = true; ball.rangeHit = 3;
        });
        hero.onSkate = false;
        Engine.Step();
        Trick();
        Assert.True(StepUntil(() => shot == null, 100));
        Assert.Equal(2, owner.health);
        Assert.Empty(OtherErrors("dmg from bot or env!"));
    }
}
