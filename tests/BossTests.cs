/*
 * Drives each boss fight through Arena's level 1 scene. A builder (Boss15, Heart, Boss35, Boss45,
 * Boss5) or an inline Engine.Build lambda adds the boss, its parts and its prefabs. The test then
 * advances frames with StepUntil and Engine.Step, attacks through the HUD with OnLegs and Strike,
 * and sends messages that stand in for animation events. Asserts read health, animator states, the
 * boss bar's x scale, clones found by their "(Clone)" names and the Won flag. Objects made inside
 * a Build lambda reach the test through captured locals. Every test except the arc-shot one ends
 * with NoErrors, so any logged error fails it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : Arena
{
    // ---- job 15: the wagon boss of 1_5 ----

    static Boss_1_5 Boss15(int health)
    {
        Boss_1_5 boss = null;
        Engine.Build(() =>
        {
            GameObject train = Make("Train", -20, -1);
            var rails = Make<Rails_1_5>("Rails", -20, -1);
            // The rail's renderer is a child of the rails, and the fight test expects its
            // material's texture offset to have scrolled past 0.
            Make<SpriteRenderer>("Rail", -20, -1, rails.transform);
            // The boss starts at (-45, 2), the same point as runPoint and 25 units left of the
            // train and rails at x -20.
            boss = Make<Boss_1_5>("Boss_1_5", -45, 2);
            Box(boss, 2, 4);
            Body(boss, true);
            boss.gameObject.AddComponent<AudioSource>();
            GameObject graphics = Make("Graphics", -45, 2, boss.transform);
            boss.animator = graphics.AddComponent<Animator>();
            graphics.AddComponent<Boss_1_5Helper>().boss = boss;
            boss.health = health;
            boss.sounds = Clips(8);
            boss.train = train;
            // The wagon position lies 3 below the train's own y of -1.
            boss.wagonPos = new Vector3(-20, -4, 0);
            boss.wagonLenght = 14;
            boss.runPoint = new Vector3(-45, 2, 0);
            boss.trainRotation = new Vector3(0, 0, 5);
            boss.movementSpeedWagon = 1;
            boss.eatDist = 1;
            boss.shootOffset2 = new Vector3(2, 0, 0);
            boss.icon = new Sprite { name = "boss_1_5" };
            // One empty Effect prefab serves as both the falling shot's effect and the zigzag's
            // hit effect.
            GameObject effect = Prefab("Effect");
            var intoAir = Prefab<Boss_1_5_Projectile_IntoAir>("IntoAir");
            intoAir.dir = Vector3.up; intoAir.projectileSpeed = 20;
            boss.projectileIntoAir = intoAir.gameObject;
            // The falling shot carries its drop and shadow as children. Its acid prefab is what
            // the fight test waits for as Acid(Clone) under the Train.
            var falling = Prefab<Boss_1_5_Projectile_Falling>("Falling");
            falling.projectile = Make("Drop", 0, 0, falling.transform);
            falling.shadow = Make("Shadow", 0, 0, falling.transform);
            falling.projectileSpeed = 150; falling.shadowSize = 2;
            falling.effect = effect; falling.acid = Prefab("Acid");
            boss.projectileFalling = falling.gameObject;
            // The test expects the hero's interactionObject to become this shot, so the shot has a
            // trigger circle of radius 0.3. projectileSpeedHitted is 20, against projectileSpeed
            // 10.
            var zigzag = Prefab<Boss_1_5_Projectile2>("ZigZag");
            zigzag.gameObject.AddComponent<CircleCollider2D>().radius = 0.3f;
            zigzag.GetComponent<CircleCollider2D>().isTrigger = true;
            zigzag.projectileSpeed = 10; zigzag.projectileSpeedHitted = 20;
            zigzag.zigzagSize = 0.5f; zigzag.zigzagSpeed = 1; zigzag.hitEffect = effect;
            boss.projectileZigZag = zigzag.gameObject;
        });
        return boss;
    }

    [Fact]
    public void TheWagonBossIsPushedOffByItsOwnDeflectedShotsAndItsSecondFallKillsItSoTheLevelIsWon()
    {
        // With 42 health the asserts trace this path: 41 after the first deflected shot, 21 after
        // the first fall, 20 after the second shot and 0 after the second fall.
        Level();
        Boss_1_5 boss = Boss15(42);
        // Facing left turns the hero toward the boss at x -45.
        Face(false);
        // The hero stands through both rounds' volleys.
        hero.health = 100;

        // The boss bar showing marks the start of the fight, and its icon must be the boss's own
        // sprite.
        StepUntil(() => bossUI.canvas.activeSelf, 1000);
        Assert.Same(boss.icon, bossUI.icon.sprite);
        // Step is sent to the Graphics child, where Boss_1_5Helper sits, as the animation event
        // would be. A CameraShakeEffect is expected at once.
        boss.animator.SendMessage("Step");
        Assert.NotNull(Object.FindObjectOfType<CameraShakeEffect>());
        StepUntil(() => GameObject.Find("Acid(Clone)") != null, 1500);
        // The acid is expected parented to the Train, not left at the scene root.
        Assert.Same(GameObject.Find("Train").transform, GameObject.Find("Acid(Clone)").transform.parent);

        // Battle 2: on the wagon the boss shoots zigzag shots; the hero's trick sends one back and
        // its push knocks him off. After the first fall the battle starts over.
        for (int round = 0; round < 2; round++)
        {
            Boss_1_5_Projectile2 shot = null;
            // The lambda stores the match in shot while testing it. The match is the first
            // undeflected zigzag whose x is greater than the hero's x minus 4. The hitted check
            // keeps round 1 from picking round 0's returned shot again.
            StepUntil(() => (shot = Object.FindObjectsOfType<Boss_1_5_Projectile2>().FirstOrDefault(p => !p.hitted
                && p.transform.position.x > hero.transform.position.x - 4)) != null, 4000);
            Assert.Same(shot.gameObject, hero.interactionObject);
            // Arena's Press also steps one frame. After that the shot must be marked hitted and
            // the boss already one health lower.
            Press(KeyCode.E);
            Assert.True(shot.hitted);
            // 41 - 21 * round gives 41 in round 0 and 20 in round 1.
            Assert.Equal(41 - 21 * round, boss.health);
            if (round == 0)
            {
                // The first fall leaves 21 of 42. One more Step lets the bar follow, to 21 / 42 =
                // 0.5.
                StepUntil(() => boss.health == 21, 1000);
                Engine.Step();
                Assert.Equal(0.5f, bossUI.hpBar.rectTransform.localScale.x, 3);
            }
        }

        // !boss uses Unity's overloaded null check, which is true once the boss object is
        // destroyed.
        StepUntil(() => !boss, 1000);
        Assert.True(Won);
        Assert.Equal(0, boss.health);
        Assert.True(GameObject.Find("Rail").GetComponent<SpriteRenderer>().material.mainTextureOffset.x > 0);
        NoErrors();
    }

    // ---- job 16: the hearts of 2_5 ----

    static T Heart<T>(string name, float x, int health, GameObject effect) where T : Heart_2_5
    {
        // Each heart is 1 wide and 16 tall, centred at y 8, so it spans y 0 to 16 beside the hero.
        // One explosion prefab fills both its effect fields.
        T heart = Make<T>(name, x, 8);
        Box(heart, 1, 16);
        heart.gameObject.AddComponent<AudioSource>();
        heart.gameObject.AddComponent<SpriteRenderer>();
        heart.gameObject.AddComponent<ColorChanger>();
        heart.health = health;
        heart.explosions = new[] { effect };
        heart.BigEffect = effect;
        return heart;
    }

    [Fact]
    public void HittingTheHeartsEmptiesTheirSharedBarSpawnsTheirWavesAndDropsAndTheLastOnesDeathWins()
    {
        Level();
        Heart_2_5_2 second = null;
        Heart_2_5_3 last = null;
        Engine.Build(() =>
        {
            GameObject effect = Prefab("Explosion");
            Make<HeartsUI>("HeartsUI");
            // Hearts at x 2, 3 and 4 with health 1, 2 and 3 all lie in one strike's reach, so each
            // Strike costs every living heart one point. Their sum of 6 is the shared bar's total.
            Heart<Heart_2_5_1>("Heart1", 2, 1, effect);
            second = Heart<Heart_2_5_2>("Heart2", 3, 2, effect);
            // The wave is set for health 1, and its enemy starts inactive so the test can see it
            // switched on.
            second.waves = new[] { new Heart_2_5_2.Wave { health = 1, enemies = new[] { Make("WaveEnemy") } } };
            second.waves[0].enemies[0].SetActive(false);
            last = Heart<Heart_2_5_3>("Heart3", 4, 3, effect);
            // spawns holds 2. The first strike takes this heart from 3 to 2, and the test expects
            // a Drop clone right after it.
            last.spawns = new[] { 2 };
            last.dropSpawner = Make<DropsSpawner>("DropsSpawner", 4, 3);
            last.dropSpawner.prefab = Prefab("Drop");
            last.dropSpawner.count = 1;
            // shake starts inactive as a child of the last heart. After the win the test expects
            // it on and unparented.
            last.shake = Make("Shake", 4, 8, last.transform);
            last.shake.SetActive(false);
            last.win = Make<B_Win>("Win");
            last.win.time = 0.5f;
        });
        Engine.Step();
        Assert.True(bossUI.canvas.activeSelf);
        Assert.Equal(6, HeartsUI.instance.totalHealth);
        OnLegs();

        // First strike: the hearts drop to 0, 1 and 2, a total of 3, so the bar reads 3 / 6 = 0.5.
        // Heart1 dies, Heart2 reaches 1 and wakes its wave, and the hero is held by blockMovement.
        Strike();
        Assert.Equal(3f / 6, bossUI.hpBar.rectTransform.localScale.x, 3);
        Assert.True(second.waves[0].enemies[0].activeSelf);
        Assert.NotNull(GameObject.Find("Drop(Clone)"));
        Assert.True(hero.blockMovement);
        // Second strike: Heart2 goes to 0 and the last heart to 1. The test waits for the first
        // two hearts to be gone and the hero free, yet the fight is not won.
        Strike();
        StepUntil(() => !GameObject.Find("Heart1") && !GameObject.Find("Heart2") && !hero.blockMovement, 600);
        Assert.False(Won);

        // The third strike takes the last heart to 0, which brings the win and an empty bar.
        Strike();
        StepUntil(() => Won, 600);
        Assert.True(last.shake.activeSelf);
        Assert.Null(last.shake.transform.parent);
        Assert.Equal(0f, bossUI.hpBar.rectTransform.localScale.x);
        NoErrors();
    }

    // ---- job 17: boss 3_5, its fists and lasers ----

    /// <summary>The arena of 3_5 high up, where the fists' ground line is: an upper floor that
    /// phase 1 breaks and a lower one 27 below; the hero stands under the boss.</summary>
    static Boss_3_5 Boss35(int maxHP)
    {
        Boss_3_5 boss = null;
        Engine.Build(() =>
        {
            // The upper floor at y 548 and the lower at y 521 are both 60 wide and on the ground
            // layer. The boss stands 12 above the upper floor, at y 560.
            GameObject upper = Make("UpperFloor", 0, 548);
            Box(upper.transform, 60, 2).gameObject.layer = Scenes.GroundLayer;
            GameObject lower = Make("LowerFloor", 0, 521);
            Box(lower.transform, 60, 2).gameObject.layer = Scenes.GroundLayer;
            boss = Make<Boss_3_5>("Boss_3_5", 0, 560);
            Box(boss, 8, 24);
            boss.gameObject.AddComponent<AudioSource>();
            boss.gameObject.AddComponent<SpriteRenderer>();
            boss.gameObject.AddComponent<ColorChanger>();
            boss.maxHP = maxHP;
            boss.FistDamage = 1; boss.LaserDamage = 1;
            boss.fistUpOffset = -3; boss.groundOffset = -10; boss.speed = 1; boss.l = 1;
            // Two phase-1 hits is why two strikes break the upper floor in the first 3_5 test.
            boss.phase1 = new Boss_3_5.Phase1 { hits = 2, offset = 4 };
            // ~0 sets every layer bit, so the laser mask takes in all layers.
            boss.laserSpeed = 40; boss.laserPathLenght = 20; boss.laserMask = ~0;
            boss.sounds = Clips(6);
            // fightSound is the third of the six clips, not a separate clip.
            boss.fightSound = boss.sounds[2];
            boss.groundPlane = upper;
            GameObject effect = Prefab("Effect");
            boss.explosions = new[] { effect };
            boss.fireEffect = effect; boss.laserEffect = effect;
            boss.laser1 = Make("Laser1", -2, 558, boss.transform).transform;
            boss.laser2 = Make("Laser2", 2, 558, boss.transform).transform;
            boss.eyes = new[] { Make("Eye1", -1, 562, boss.transform), Make("Eye2", 1, 562, boss.transform) };
            // One zero vector per eye, matching the two eyes above.
            boss.eyesStartPos = new Vector3[2];
            boss.projectors = new[] { Make("Projector1"), Make("Projector2"), Make("Projector3") };
            boss.blackScreen = Make<SpriteRenderer>("BlackScreen");
            boss.foreBlackScreen = Make<SpriteRenderer>("ForeBlackScreen").gameObject;
            boss.blocks = new[] { Make<SpriteRenderer>("Block", 0, 556, boss.transform) };
            foreach (bool right in new[] { true, false })
            {
                // The fists sit 6 to each side of the boss at y 557, each with a 2 by 2 trigger
                // box. speedDown 30 is six times speedUp 5.
                var fist = Make<Boss_3_5_Fist>(right ? "RightFist" : "LeftFist", right ? 6 : -6, 557, boss.transform);
                Box(fist, 2, 2, true);
                fist.gameObject.AddComponent<ColorChanger>();
                fist.speedDown = 30; fist.speedUp = 5; fist.speedHorizontal = 20;
                fist.hitWait = 0.3f; fist.groundWait = 0.5f; fist.hitEffect = effect;
                if (right) boss.rightFist = fist; else boss.leftFist = fist;
            }
            // One wave enemy prefab (health 3) with spawnCount 1 and a spawn point at (20, 551),
            // 23 right of the hero. The lasers test waits for its clone and expects it to have
            // spotted the hero.
            boss.phaseEnemies = new Boss_3_5.PhaseEnemies
            {
                enemies = new[] { Foe(Prefab("WaveEnemy"), 3).gameObject }, spawnCount = 1, waitTime = 1,
                spawnPoints = new[] { Make("SpawnPoint", 20, 551) }
            };
            // The only floor is a B_Win, which is where the first 3_5 test gets its win.
            boss.floors = new GameObject[] { Make<B_Win>("Floor").gameObject };
        });
        // The hero is placed after Build, at (-3, 551), above the upper floor's top at 549 and
        // under the boss.
        hero.transform.position = new Vector3(-3, 551, 0);
        return boss;
    }

    [Fact]
    public void Boss35AtZeroHealthSlamsBothFistsBreaksTheFloorSinksAndDiesAtZeroAgainSoTheFloorsWin()
    {
        Level();
        // maxHP 2 keeps the second stage to two strikes.
        Boss_3_5 boss = Boss35(2);
        StepUntil(() => boss.hitting, 600);
        Assert.True(bossUI.canvas.activeSelf);
        // The third projector is expected on once the boss starts hitting.
        Assert.True(boss.projectors[2].activeSelf);
        OnLegs();

        Strike();
        // phase1.health counts down the hits left, from 2 to 1 after the first strike.
        Assert.Equal(1, boss.phase1.health);
        Strike();
        // The second strike ends phase 1 by destroying UpperFloor, and boss and hero then fall
        // toward the lower floor 27 below.
        StepUntil(() => !GameObject.Find("UpperFloor"), 600);
        StepUntil(() => boss.hitting && boss.phase1.health == 2, 600);
        // Sinking more than 25 below startPos fits the 27 between the floors. A hero below 524 has
        // come down near the lower floor's top at 522.
        Assert.True(boss.transform.position.y < boss.startPos.y - 25);
        Assert.True(hero.transform.position.y < 524);
        // StopLanding stands in for the hero's landing animation event.
        hero.SendMessage("StopLanding");

        Strike();
        Strike();
        // Two strikes do not win at once; the win must come within the next 800 frames.
        Assert.False(Won);
        StepUntil(() => Won, 800);
        Assert.False(boss);
        NoErrors();
    }

    [Fact]
    public void Boss35sSwingsLeadToHardHitsThenLaserSweepsHurtingTheHeroOncePerWayThenAnEnemyWave()
    {
        Level();
        Boss_3_5 boss = Boss35(50);
        // With fist damage 0, only the lasers can lower the hero's health, so the loss of 2 counts
        // one laser hit for each way of the sweep.
        boss.FistDamage = 0;
        int health = hero.health;
        // The laser sweep is awaited only after the right fist reports hardHits.
        StepUntil(() => boss.rightFist.hardHits, 1500);
        StepUntil(() => boss.laser1.gameObject.activeSelf, 500);
        StepUntil(() => !boss.laser1.gameObject.activeSelf, 500);
        Assert.Equal(health - 2, hero.health);
        // A GameObject converts to bool, so this waits for the wave enemy's clone to exist.
        StepUntil(() => GameObject.Find("WaveEnemy(Clone)"), 100);
        Assert.True(GameObject.Find("WaveEnemy(Clone)").GetComponent<Enemy>().heroSpotted);
        StepUntil(() => boss.hitting, 200);
        // hitCount must be back at 0 when hitting starts again.
        Assert.Equal(0, boss.hitCount);
        NoErrors();
    }

    [Fact]
    public void Boss35sFistSlamsOnWithoutAHitEffectAndStopsHurtingWhenItsSlamIsCutByTheMegaSlam()
    {
        Level();
        Boss_3_5 boss = Boss35(50);
        // The hero moves 25 to the left, away from the boss, while the slams run.
        hero.transform.position = new Vector3(-25, 551, 0);
        // A fist with no hitEffect must still slam without logging errors, which NoErrors checks
        // at the end.
        boss.rightFist.hitEffect = null;
        StepUntil(() => boss.rightFist.diff != 0, 900);
        StepUntil(() => !boss.rightFist.Hitting(), 100);
        // Zeroing diff by hand lets the next StepUntil catch the following slam as it starts, so
        // the damage below lands mid-slam.
        boss.rightFist.diff = 0;
        StepUntil(() => boss.rightFist.diff != 0, 200);
        // 50 equals maxHP, which takes the boss to zero and starts the mega slam.
        boss.TakeDamageWorld(50);
        Engine.Step();
        int health = hero.health;
        // The hero is put on the fist, and two frames must pass without damage from the cut slam.
        hero.transform.position = boss.rightFist.transform.position;
        Engine.Step(2);
        Assert.Equal(health, hero.health);
        NoErrors();
    }

    [Fact]
    public void Boss35sLaserSweepCutByTheMegaSlamLeavesNoLaserOrEffectOn()
    {
        Level();
        Boss_3_5 boss = Boss35(50);
        StepUntil(() => boss.rightFist.hardHits, 1500);
        StepUntil(() => boss.laser1.gameObject.activeSelf, 500);
        // The mega slam cuts the sweep while laser1 is active. Afterwards no laser may be on and
        // no Effect clone may stay attached to a parent.
        boss.TakeDamageWorld(50);
        Engine.Step();
        Assert.False(boss.laser1.gameObject.activeSelf);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "Effect(Clone)" && t.parent);
        NoErrors();
    }

    // ---- job 19: boss 4_5, head, hands, drones ----

    /// <summary>The 4_5 boss beside the hero (placed at x 100): hands up at y 6, the head at y 10,
    /// coming down in front of the hero when it shuts down; drone templates wait inactive.</summary>
    static Boss_4_5_N Boss45(int health, params Boss_4_5_N_Dron.Type[] drones)
    {
        Boss_4_5_N boss = null;
        Engine.Build(() =>
        {
            GameObject effect = Prefab("Effect");
            // The boss stands at (103, 8), 3 right of where the hero is placed at (100, 1).
            boss = Make<Boss_4_5_N>("Boss_4_5_N", 103, 8);
            boss.gameObject.AddComponent<Boss_4_5_N_Behaviours>();
            boss.health = health;
            // The health-sound list holds a single value, health - 1, one below the start.
            boss.healthSounds = new[] { health - 1 };
            boss.sounds = Clips(6);
            boss.explosions = new[] { effect };
            // The head starts at y 10 with headOffOffset 8.5. The first 4_5 test waits for the
            // head below y 1.7, just above 10 - 8.5 = 1.5.
            boss.head = Make<Boss_4_5_N_Head>("Head", 103, 10, boss.transform).gameObject;
            Box(boss.head.transform, 3, 4);
            boss.headOffOffset = 8.5f;
            boss.flow = Make("Flow", 103, 8, boss.transform);
            boss.hands = new Boss_4_5_N_Hand[2];
            for (int i = 0; i < 2; i++)
            {
                // The hands sit at x 93 and 113, 10 to each side of the boss, and each one builds
                // its own HandShot prefab.
                var hand = boss.hands[i] = Make<Boss_4_5_N_Hand>("Hand" + i, 93 + 20 * i, 6, boss.transform);
                hand.gameObject.AddComponent<Animator>();
                hand.left = i == 0;
                hand.shootPoint = hand.transform;
                hand.shootPrefab = effect;
                var proj = Prefab<Boss_4_5_Proj>("HandShot");
                proj.speed = 10; proj.damage = 1;
                hand.phase2 = new Boss_4_5_N_Hand.Phase2
                {
                    shootPerBurst = 2, shootRate = 0.2f, burstCount = 2, burstRate = 0.5f, projectile = proj.gameObject,
                    settings1 = new Boss_4_5_N_Hand.Phase2.Settings { speed = 2, offset = 1 },
                    settings2 = new Boss_4_5_N_Hand.Phase2.Settings { speed = 4, offset = 2 }
                };
            }
            // One laser prefab serves as both the fake and the real laser. The eye points at x 102
            // and 104 aim at (95, 0) and (110, 0).
            var laser = Prefab<Boss_4_5_Laser>("Laser");
            laser.gameObject.AddComponent<LineRenderer>();
            laser.width = 1; laser.time = 3;
            boss.phase3 = new Boss_4_5_N.Phase3
            {
                fakeLaserPrefab = laser.gameObject, laserPrefab = laser.gameObject, fakeTime = 1, laserTime = 2,
                eyePoint1 = Make("Eye1", 102, 10).transform, eyePoint2 = Make("Eye2", 104, 10).transform,
                laserPointsEye1 = new[] { Make("Aim1", 95, 0).transform }, laserPointsEye2 = new[] { Make("Aim2", 110, 0).transform }
            };
            // drons is sized to the params list, so Boss45 called with no drone types makes none.
            boss.phase4 = new Boss_4_5_N.Phase4 { effects = new[] { Make("Phase4Effect") }, drons = new GameObject[drones.Length] };
            for (int i = 0; i < drones.Length; i++)
            {
                // Drones stand at (103, 1), (103, 1.3) and so on. Each has a single waypoint at
                // its own start and 2 health, and each starts inactive.
                var dron = Make<Boss_4_5_N_Dron>("Dron" + i, 103, 1 + 0.3f * i);
                dron.type = drones[i];
                dron.speed = 5; dron.health = 2;
                dron.graphics = Make("DronGraphics", 103, 1 + 0.3f * i, dron.transform);
                Box(dron, 1, 3);
                dron.waypoints = new[] { new Boss_4_5_N_Dron.Waypoint { point = Make("DronPoint" + i, 103, 1 + 0.3f * i).transform } };
                dron.healSettings = new Boss_4_5_N_Dron.HealSettings { healCount = 2, healRate = 0.1f, waitTime = 0.1f, healPower = 1 };
                dron.drops = new[] { Prefab("DronDrop") };
                dron.deathEffect = effect;
                dron.gameObject.SetActive(false);
                boss.phase4.drons[i] = dron.gameObject;
            }
        });
        hero.transform.position = new Vector3(100, 1, 0);
        return boss;
    }

    [Fact]
    public void Boss45FiresThenShootsBurstsThenLasersThenShutsDownWithDronesAndDiesOfHitsOnItsLoweredHead()
    {
        Level();
        // The boss has health 3 and two laser drones.
        Boss_4_5_N boss = Boss45(3, Boss_4_5_N_Dron.Type.Laser, Boss_4_5_N_Dron.Type.Laser);
        Engine.Step();
        Assert.True(bossUI.canvas.activeSelf);
        Assert.False(boss.phase4.effects[0].activeSelf);
        OnLegs();
        Strike();
        // The strike leaves health at 3 while the head is still up at y 10.
        Assert.Equal(3, boss.health);

        StepUntil(() => boss.hands[0].state == 2, 200);
        Animator hand = boss.hands[0].GetComponent<Animator>();
        // Shoot and StopShoot stand in for the hand's animation events. After StopShoot the hand's
        // animator state must be back at 0.
        boss.hands[0].SendMessage("Shoot");
        Assert.NotNull(GameObject.Find("Effect(Clone)"));
        boss.hands[0].SendMessage("StopShoot");
        Assert.Equal(0, hand.GetInteger("state"));

        StepUntil(() => GameObject.Find("HandShot(Clone)"), 500);
        StepUntil(() => GameObject.Find("Laser(Clone)"), 800);
        // Shutdown is reached once both drones are out and the head is lowered near the hero.
        StepUntil(() => boss.phase4.dronsInsts.Count == 2 && boss.head.transform.position.y < 1.7f, 800);
        Assert.Equal(3, hand.GetInteger("state"));
        Assert.True(boss.phase4.effects[0].activeSelf);
        Strike();
        Assert.Equal(2, boss.health);
        Strike();
        Engine.Step();
        // The drones have 2 health each, and after the two strikes dronsInsts must be empty. Two
        // drops must lie within 2.5 of (103, 1), near the drones' starts.
        Assert.Empty(boss.phase4.dronsInsts);
        var drops = Object.FindObjectsOfType<Transform>().Where(t => t.name == "DronDrop(Clone)").ToList();
        Assert.Equal(2, drops.Count);
        Assert.All(drops, d => Assert.True(Vector2.Distance(d.position, new Vector2(103, 1)) < 2.5f));
        // A third strike on the lowered head takes the last health, and the win must follow.
        Strike();
        StepUntil(() => Won, 400);
        Assert.False(boss);
        NoErrors();
    }

    [Fact]
    public void TheOlder45BossCastsItsStatesSpellJumpsRegeneratesWalksOnAndDropsAStateWhenBeaten()
    {
        Level();
        Boss_4_5 boss = null;
        Engine.Build(() =>
        {
            boss = Make<Boss_4_5>("Boss_4_5", 3, 1.5f);
            Box(boss, 2, 3);
            Body(boss, false).gravityScale = 3;
            boss.gameObject.AddComponent<Animator>();
            boss.speed = 2; boss.walkTime = 1; boss.hitDistance = 1; boss.dam = 1;
            var laser = Prefab<Boss_4_5_LaserRain>("LaserRain");
            laser.laserPrefab = Prefab("RainBeam");
            var meteor = Prefab<Boss_4_5_Projectile>("Meteor");
            meteor.dir = Vector3.down; meteor.speed = 5;
            var fan = Prefab<Boss_4_5_MeteorSpawn>("MeteorSpawn");
            fan.laserPrefab = meteor.gameObject;
            var rain = Prefab<Boss_4_5_MeteorRain>("MeteorRain");
            rain.laserPrefab = meteor.gameObject;
            // Four states in order (rain, rain, fan, laser), each with 4 health and regen 1, so
            // the boss takes 16 hits in all.
            boss.states = new Boss_4_5_spell[] { rain, rain, fan, laser }.Select(sp => new Boss_4_5.State { spell = sp, health = 4, regen = 1 }).ToArray();
        });
        OnLegs();
        // The fan must give five meteors, the first flying toward (-1, -1).
        StepUntil(() => Object.FindObjectsOfType<Boss_4_5_Projectile>().Length == 5, 200);
        Assert.Equal(new Vector3(-1, -1, 0), Object.FindObjectsOfType<Boss_4_5_Projectile>().First().dir);
        StepUntil(() => boss.phase == 1, 300);
        StepUntil(() => boss.phase == 2, 400);
        // Phase 2 takes the boss below y -13.5 with curHP at 4. EndRise stands in for the
        // animation event that moves it to phase 3.
        Assert.True(boss.transform.position.y < -13.5f);
        Assert.Equal(4, boss.curHP);
        boss.SendMessage("EndRise");
        Assert.Equal(3, boss.phase);
        // State 3 is the laser entry, the fourth in states, and its beam must land at the hero's
        // x.
        StepUntil(() => boss.state == 3, 100);
        StepUntil(() => GameObject.Find("RainBeam(Clone)"), 200);
        Assert.Equal(hero.transform.position.x, GameObject.Find("RainBeam(Clone)").transform.position.x);
        boss.SendMessage("EndRise");
        Engine.Step(60);
        Assert.Equal(3, boss.state);
        // Four strikes clear state 3's 4 health and move to state 2. Twelve more clear the other
        // three states (3 × 4) and destroy the boss.
        for (int i = 0; i < 4; i++) Strike();
        Assert.Equal(2, boss.state);
        for (int i = 0; i < 12; i++) Strike();
        Assert.False(boss);
        NoErrors();
    }

    [Fact]
    public void In45ZonesLinkMatchingConnectionsAndDieOnOthersAndTheLiftWaitsOutEachWave()
    {
        Level();
        Boss_4_5_N boss = Boss45(3);
        Boss_4_5_Lift lift = null;
        Boss_4_5_N_Connection[] links = new Boss_4_5_N_Connection[2];
        Engine.Build(() =>
        {
            var line = Prefab<Effect_Line>("ZoneLink");
            line.gameObject.AddComponent<LineRenderer>();
            line.startEffect = line.endEffect = Prefab("Spark");
            for (int i = 0; i < 2; i++)
            {
                // The zones sit at x 60 and 70 with radius 2 and types 0 and 1. Each link stands 1
                // unit right of its zone, inside the radius.
                var zone = Make<Boss_4_5_n_ElectricZones>("Zone" + i, 60 + 10 * i, 5);
                zone.radius = 2; zone.type = i; zone.effect = line;
                links[i] = Make<Boss_4_5_N_Connection>("Link" + i, 61 + 10 * i, 5);
                Box(links[i], 1, 1);
            }
            lift = Make<Boss_4_5_Lift>("Lift", 90, 1);
            lift.speed = 20;
            // The lift starts at (90, 1). Its first stop at (100, 1) holds the inactive LiftEnemy
            // as a child, with enemiesInChild set, and the second stop is 9 higher.
            lift.waypoints = new[] { new Boss_4_5_Lift.WayPoint { point = Make("LiftStop0", 100, 1).transform, enemiesInChild = true }, new Boss_4_5_Lift.WayPoint { point = Make("LiftStop1", 100, 10).transform } };
            Foe(Make("LiftEnemy", 103, 1.5f, lift.waypoints[0].point), 1).gameObject.SetActive(false);
        });
        Engine.Step();
        // After one frame Link0 must be gone with a ZoneLink line made, while Link1 and Zone1 must
        // both be destroyed.
        Assert.False(links[0]);
        Assert.NotNull(GameObject.Find("ZoneLink(Clone)"));
        Assert.False(links[1] || GameObject.Find("Zone1"));

        // DoBehaviour starts the lift. The enemy must appear at the first stop, and one strike
        // (health 1) kills it before the lift moves on to y 10.
        lift.SendMessage("DoBehaviour");
        StepUntil(() => GameObject.Find("LiftEnemy"), 100);
        OnLegs();
        Strike();
        StepUntil(() => lift.currentPoint == 1, 200);
        StepUntil(() => lift.transform.position.y == 10, 100);
        NoErrors();
    }

    [Fact]
    public void AHealingDroneHealsTheBossNoHigherThanItsStartAndDronesDieWithTheBoss()
    {
        Level();
        Boss_4_5_N boss = Boss45(5, Boss_4_5_N_Dron.Type.Healing);
        Engine.Step();
        boss.TakeDamageWorld(1);
        // One damage out of 5 leaves 4, so the bar reads 4 / 5 = 0.8.
        Assert.Equal(0.8f, bossUI.hpBar.rectTransform.localScale.x, 3);
        boss.SpawnDrons();
        // The drone must heal the boss back to 5, and 20 more frames must not lift it past that
        // start.
        StepUntil(() => boss.health == 5, 100);
        Engine.Step(20);
        Assert.Equal(5, boss.health);
        // Damage of 5 kills the boss, and one frame later its drones must be gone too.
        boss.TakeDamageWorld(5);
        Engine.Step();
        Assert.Empty(boss.phase4.dronsInsts);
        StepUntil(() => Won, 400);
        NoErrors();
    }

    // ---- job 20: boss 5 ----

    /// <summary>Boss 5 stands right of the hero; its skate (the part that takes hits) is within the
    /// hero's reach, its hand is not.</summary>
    static Boss_5 Boss5(int maxHealth, float handX = 5)
    {
        Boss_5 boss = null;
        Engine.Build(() =>
        {
            GameObject effect = Prefab("Effect");
            // The boss stands at (5, 3). The skate at x 3.5 carries the box stored as coll, and
            // the hand goes at handX.
            boss = Make<Boss_5>("Boss_5", 5, 3);
            boss.gameObject.AddComponent<Animator>();
            boss.gameObject.AddComponent<AudioSource>();
            var skate = Make<Boss_5_Skate>("Skate", 3.5f, 1, boss.transform);
            boss.coll = Box(skate, 2, 3);
            boss.hand = Make("Hand", handX, 1, boss.transform).transform;
            boss.maxHealth = maxHealth;
            var shot = Prefab<Projectile_EnergyBall>("Boss5Shot");
            shot.speed = 10;
            // After a missed slam the tests strike twice, matching phase1.maxHealth 2, before
            // agony (state 7).
            boss.phase1 = new Boss_5.Phase1 { waitTime = 0.5f, radius = 1, damage = 2, failWaitTime = 3, maxHealth = 2, rate = 1, projecTile = shot.gameObject };
            var bezier = Prefab<Boss_5_projectile>("Boss5Bezier");
            bezier.speed = 2; bezier.curvy = 2; bezier.mask = 1 << Scenes.GroundLayer;
            boss.phase2 = new Boss_5.Phase2 { projecTile = bezier.gameObject, spread = 1, point = Make("Muzzle", 5, 5, boss.transform).transform, count = 2, rate = 0.1f, chargeEffect = effect, mark = Prefab("Mark") };
            // The dark copy is a health-1 enemy spawned once at (-3, 1.5), behind the hero, so the
            // test turns left to strike it.
            boss.phase3 = new Boss_5.Phase3 { darkCopy = Foe(Prefab("DarkCopy"), 1).gameObject, darkCopyCount = 1, spawnPoint = Make("CopyPoint", -3, 1.5f).transform, rate = 0.2f, wait = 0.2f, flow = effect };
            boss.agony = new Boss_5.Agony { impulse = new Vector2(-10, 10), sound = new AudioClip { name = "agony" } };
            boss.diying = new Boss_5.Diying { bigExposion = effect, smallExplosions = new[] { effect }, rate = 0.05f, count = 10, sound = new AudioClip { name = "dying" } };
            boss.win = Make<B_Win>("Boss5Win").gameObject;
            // The win object starts inactive.
            boss.win.SetActive(false);
        });
        return boss;
    }

    [Fact]
    public void Boss5MissesItsSlamIsHitIntoAgonyShootsAlongItsCurveSendsADarkCopyAndDiesOnTheNextMissedSlam()
    {
        Level();
        Boss_5 boss = Boss5(4);
        Animator anim = boss.GetComponent<Animator>();
        OnLegs();
        StepUntil(() => anim.GetInteger("state") == 2, 100);
        Assert.True(bossUI.canvas.activeSelf);

        // HitPhase1 stands in for the slam's animation event. With the hand at x 5 the slam
        // misses, giving state 3 and a solid skate collider (isTrigger false).
        boss.SendMessage("HitPhase1");
        Assert.Equal(3, anim.GetInteger("state"));
        Assert.False(boss.coll.isTrigger);
        StepUntil(() => GameObject.Find("Boss5Shot(Clone)"), 100);
        Strike();
        Strike();
        // Two strikes take half of the 4 health, giving agony state 7 and a bar of 0.5.
        Assert.Equal(7, anim.GetInteger("state"));
        Assert.Equal(0.5f, bossUI.hpBar.rectTransform.localScale.x);

        // EndAgony stands in for the end of the agony animation. The boss must then reach state 5,
        // shoot its arcs and send the dark copy.
        boss.SendMessage("EndAgony");
        StepUntil(() => anim.GetInteger("state") == 5, 100);
        StepUntil(() => GameObject.Find("Boss5Bezier(Clone)"), 300);
        StepUntil(() => GameObject.Find("DarkCopy(Clone)"), 500);
        // The copy is left of the hero, so he turns left, strikes it down and turns back to face
        // the boss.
        Face(false);
        Strike();
        Face(true);
        StepUntil(() => anim.GetInteger("state") == 2, 500);

        boss.SendMessage("HitPhase1");
        Strike();
        Strike();
        // After the second pair of strikes the hero is god. 100 frames pass before the last
        // strike, and the win must follow within 60.
        Assert.True(hero.god);
        Engine.Step(100);
        Strike();
        StepUntil(() => Won, 60);
        Assert.False(boss);
        NoErrors();
    }

    [Fact]
    public void Boss5sSlamOnTheHeroHurtsHimAndReadiesTheNextSlamWithoutAFailedSlamsOpening()
    {
        Level();
        // handX 0 puts the hand where the slam meets the hero. The test expects 2 damage, state 4
        // and the skate collider left as a trigger.
        Boss_5 boss = Boss5(4, 0);
        Animator anim = boss.GetComponent<Animator>();
        StepUntil(() => anim.GetInteger("state") == 2, 100);
        int health = hero.health;
        boss.SendMessage("HitPhase1");
        Assert.Equal(health - 2, hero.health);
        Assert.Equal(4, anim.GetInteger("state"));
        Assert.True(boss.coll.isTrigger);
        StepUntil(() => anim.GetInteger("state") == 2, 100);
        NoErrors();
    }

    [Fact]
    public void Boss5sArcShotHitsTheEnemyItCrossesOnItsLastStep()
    {
        Level();
        Enemy foe = null;
        Boss_5_projectile arc = null;
        Engine.Build(() =>
        {
            // The foe's box is cut to 0.2 wide at x -23.7, 1.3 short of the arc's end at x -25, so
            // only the last stretch of the flight crosses it.
            foe = Foe(Make("Foe", -23.7f, 1.5f), 10);
            foe.GetComponent<BoxCollider2D>().size = new Vector2(0.2f, 3);
            arc = Prefab<Boss_5_projectile>("Arc");
            arc.speed = 5; arc.damage = 1; arc.mask = 1;
        });
        ((Boss_5_projectile)Object.Instantiate(arc, new Vector3(-5, 1.5f, 0), Quaternion.identity)).finalPos = new Vector3(-25, 1.5f, 0);
        // After 12 frames the arc's damage of 1 must have taken the foe from 10 to 9.
        Engine.Step(12);
        Assert.Equal(9, foe.health);
    }

    // ---- job 21: the dragon boss ----

    [Fact]
    public void TheDragonBossSweepsItsLaserLaunchesFireballsAndAtZeroHealthItsHeadStartsTheTransition()
    {
        Level();
        DragonBoss boss = null;
        Transition transition = null;
        Engine.Build(() =>
        {
            GameObject effect = Prefab("Effect");
            boss = Make<DragonBoss>("DragonBoss", 8, 6);
            boss.gameObject.AddComponent<Animator>();
            boss.gameObject.AddComponent<AudioSource>();
            boss.sounds = Clips(6);
            // Health 2, with the head's box at (3, 1) within reach of the hero's strikes. Three
            // strikes are given before the transition is awaited.
            boss.health = 2;
            boss.waitingBetweenAttacks = 0.5f;
            Box(Make<Dragon_Head>("DragonHead", 3, 1, boss.transform), 2, 3).GetComponent<Dragon_Head>().boss = boss;
            boss.attack1 = new DragonBoss.Attack1
            {
                FireBall = Prefab("FireBall"), eyeEffects = effect, mouthEffect = effect, dir = Vector3.left,
                effectPoint = new[] { Make("EyeL", 7, 7, boss.transform).transform, Make("EyeR", 9, 7, boss.transform).transform, Make("Mouth", 8, 5, boss.transform).transform },
                fireBallPoint = Make("FireBallPoint", 6, 5, boss.transform).transform
            };
            // The laser sweeps from down-left (-1, -1) to down-right (1, -1), a quarter turn
            // apart.
            boss.attack2 = new DragonBoss.Attack2
            {
                laserPoint = Make("LaserPoint", 6, 6, boss.transform).transform, laser = Prefab("DragonLaser"), chargeParticles = effect,
                startDir = new Vector3(-1, -1, 0), endDir = new Vector3(1, -1, 0), laserSpeed = 90, chargeTime = 0.5f
            };
            // The transition must move the hero to x 60, hide the boss and turn on NextPart, which
            // starts inactive.
            transition = boss.transition = Make<Transition>("Transition");
            transition.heroNewPoint = Make("NextRoom", 60, 2).transform;
            transition.toDisable = new[] { boss.gameObject };
            transition.toEnable = new[] { Make("NextPart") };
            transition.toEnable[0].SetActive(false);
        });
        Animator anim = boss.GetComponent<Animator>();
        Engine.Step();
        // State 2 is the laser attack and state 1 the fireball attack. ShootFireBall stands in for
        // the fireball's animation event.
        Assert.Equal(2, anim.GetInteger("state"));
        StepUntil(() => GameObject.Find("DragonLaser(Clone)"), 100);
        StepUntil(() => anim.GetInteger("state") == 1, 300);
        boss.SendMessage("ShootFireBall");
        Assert.NotNull(GameObject.Find("FireBall(Clone)"));
        StepUntil(() => anim.GetInteger("state") == 2, 300);

        OnLegs();
        Strike();
        // After one strike the transition must not have finished, so the black screen and the next
        // part are not both on.
        Assert.False(GUIManager.instance.blackScreen.gameObject.activeSelf && transition.toEnable[0].activeSelf);
        Strike();
        Strike();
        StepUntil(() => transition.toEnable[0].activeSelf, 200);
        Assert.Equal(60f, hero.transform.position.x);
        Assert.False(boss.gameObject.activeSelf);
        NoErrors();
    }

    // ---- job 22: the acrobats' wheel ----

    [Fact]
    public void TheAcrobatsWheelBouncesBetweenItsPointsDropsLootPastItsBarrierAndItsDeathHidesTheBossBar()
    {
        Level();
        Acrobats_Wheel wheel = null;
        Engine.Build(() =>
        {
            wheel = Make<Acrobats_Wheel>("Acrobats_Wheel", 3, 2);
            Box(wheel, 4, 4);
            // The points lie at x 3, 4 and 5, the first at the wheel's own start.
            wheel.points = new[] { Make("WheelPoint0", 3, 2).transform, Make("WheelPoint1", 4, 2).transform, Make("WheelPoint2", 5, 2).transform };
            wheel.height = 0.5f; wheel.jumpSpeed = 1; wheel.rotationSpeed = 90;
            wheel.hitEffect = Prefab("WheelLanding");
            wheel.health = 4; wheel.healthBarrier = 1;
            var drop = Prefab<DropAnim>("WheelDrop");
            drop.initForce = Vector3.up;
            wheel.drops = new[] { drop.gameObject };
        });
        Engine.Step();
        Assert.True(bossUI.canvas.activeSelf);
        StepUntil(() => wheel.currentPoint == 1, 100);
        // currentPoint turns 1 while x is still 3, so the index advances before the jump.
        Assert.Equal(3f, wheel.transform.position.x, 3);
        StepUntil(() => wheel.currentPoint == 2, 400);
        // After reaching point 2 the wheel comes back to 1, and a landing must leave a
        // WheelLanding clone.
        StepUntil(() => wheel.currentPoint == 1, 200);
        Assert.NotNull(GameObject.Find("WheelLanding(Clone)"));

        OnLegs();
        // Health 4. The first strike (to 3) drops nothing. The second (to 2) drops loot with an
        // active DropAnim and sets the bar to 2 / 4 = 0.5.
        Strike();
        Assert.Null(GameObject.Find("WheelDrop(Clone)"));
        Strike();
        Assert.True(GameObject.Find("WheelDrop(Clone)").GetComponent<DropAnim>().IsActive());
        Assert.Equal(0.5f, bossUI.hpBar.rectTransform.localScale.x);
        Strike();
        Strike();
        // Two more strikes reach 0, and one frame later the wheel must be destroyed and the boss
        // bar hidden.
        Engine.Step();
        Assert.False(wheel);
        Assert.False(bossUI.canvas.activeSelf);
        NoErrors();
    }

    [Fact]
    public void TheAcrobatsFlyToTheirSeatsThenTheWheelStartsAndFallsApartWhenItsEnemyDies()
    {
        Level();
        AcrobatWheelLogic logic = null;
        Enemy wheel = null;
        BaloonLogic balloon = null;
        Engine.Build(() =>
        {
            logic = Make<AcrobatWheelLogic>("AcrobatWheel", 3, 1.5f);
            // The wheel's enemy lives on the logic's own object with health 1, disabled until the
            // acrobats are seated.
            wheel = Foe(logic.gameObject, 1);
            wheel.sendDeathEventToRoot = true;
            wheel.enabled = false;
            Enemy acrobat = Foe(Prefab("Acrobat"), 3);
            // Flight at speed 100 with no delay between flights brings the acrobats to their seats
            // within the 500-frame wait.
            acrobat.fly.on = true; acrobat.fly.random = false; acrobat.fly.fly_speed = 100; acrobat.fly.delayBetweenFlights = 0;
            Make("AcrobatGraphics", 0, 0, acrobat.transform);
            logic.acrobat_prefab = acrobat.gameObject;
            logic.acrobat_prefab.AddComponent<SpriteRenderer>();
            logic.pose = new Sprite { name = "pose" };
            logic.acrobat_spawn_points = new Transform[8];
            logic.acrobat_land_points = new Transform[8];
            logic.acrobat_target_points = new Transform[8];
            for (int a = 0; a < 8; a++)
            {
                logic.acrobat_spawn_points[a] = Make("Spawn" + a, 10 + a, 6).transform;
                logic.acrobat_land_points[a] = Make("Land" + a, 6 + a, 1).transform;
                // Eight seats on a unit circle round (3, 1.5), one every 45°. Seat 2, for example,
                // is at (3 + cos 90°, 1.5 + sin 90°) = (3, 2.5).
                logic.acrobat_target_points[a] = Make("Seat" + a, 3 + Mathf.Cos(a * Mathf.PI / 4), 1.5f + Mathf.Sin(a * Mathf.PI / 4), logic.transform).transform;
            }
            balloon = Make<BaloonLogic>("Baloon", -6, 8);
            // The clown, a health-3 enemy under the balloon, gets a dynamic body here, yet the
            // test expects it kinematic until Drop.
            balloon.clown = Foe(Make("Clown", -6, 5, balloon.transform), 3).transform;
            balloon.clown.rigidbody2D.isKinematic = false;
            Make<Animator>("ClownGraphics", -6, 5, balloon.clown);
        });
        Engine.Step();
        Enemy[] acrobats = Object.FindObjectsOfType<Enemy>().Where(e => e.name == "Acrobat(Clone)").ToArray();
        Assert.Equal(8, acrobats.Length);
        // Each clone's fifth waypoint must be parented to the logic, the seats' parent.
        Assert.All(acrobats, a => Assert.Equal(logic.transform, a.fly.waypoints[4].parent));
        Assert.All(acrobats, a => Assert.Same(logic.pose, a.GetComponent<SpriteRenderer>().sprite));
        Assert.False(wheel.enabled);
        StepUntil(() => wheel.enabled, 500);
        // Seated acrobats must sit two levels under the logic and be disabled, with the wheel
        // enemy enabled only after that.
        Assert.All(acrobats, a => Assert.Equal(logic.transform, a.transform.parent.parent));
        Assert.All(acrobats, a => Assert.False(a.enabled));

        OnLegs();
        // One strike kills the wheel enemy (health 1). Every acrobat must then have died and fall
        // with a dynamic body.
        Strike();
        Assert.All(acrobats, a => Assert.True(a.died));
        Assert.All(acrobats, a => Assert.False(a.rigidbody2D.isKinematic));

        Enemy clown = balloon.clown.GetComponent<Enemy>();
        Assert.False(clown.doLogic);
        Assert.True(clown.rigidbody2D.isKinematic);
        Assert.False(balloon.clown.GetChild(0).GetComponent<Animator>().enabled);
        // Drop is sent to the balloon. The clown must get its logic, dynamic body and animator
        // back and leave the balloon.
        balloon.SendMessage("Drop");
        Assert.True(clown.doLogic);
        Assert.False(clown.rigidbody2D.isKinematic);
        Assert.True(balloon.clown.GetChild(0).GetComponent<Animator>().enabled);
        Assert.Null(balloon.clown.parent);
        NoErrors();
    }
}
