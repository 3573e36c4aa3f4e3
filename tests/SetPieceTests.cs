/*
 * Drives scripted set pieces built by hand inside Engine.Build: enemy ships dropping crews, a
 * floating island with engines and boarders, valves draining an acid room, a transformer raising
 * gates, a truck chase and a scripted car chase, a tear between worlds with a level-ending train,
 * an eagle ride, and the end of level 1. Each test sets the components' fields directly, runs
 * frames with StepUntil or Engine.Step, and checks positions, flags and animator values. Passenger
 * is shared by the ship tests: it puts an enemy with its logic switched off aboard a ship, with
 * teleport delays of 0.05 s each so its drop completes within a few frames.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SetPieceTests : Arena
{
    /// <summary>An enemy carried by a ship, teleporting on its drop to the point in front of the hero.</summary>
    static Enemy Passenger(Transform ship, Transform landing)
    {
        // The enemy is parented to the ship. The later tests use the parent to tell crew still
        // aboard from crew already dropped (parent null, or the island).
        Enemy enemy = Foe(Make("Passenger", ship.position.x, ship.position.y, ship), 1);
        enemy.gameObject.AddComponent<SpriteRenderer>();
        enemy.doLogic = false;
        // The island tests pass a null landing, and there the boarders end at an engine's point
        // instead.
        enemy.teleport = new Teleport { teleportPoints = new[] { landing }, delayBeforeInit = 0.05f, delayBeforeHide = 0.05f, delayBeforeTeleport = 0.05f, delayBeforeTeleport2 = 0.05f };
        return enemy;
    }

    // ---- job 34: 4_3, the ships ----

    [Fact]
    public void ThreeShipsComeInTurnDropTheirCrewsInPairsFallWhenEmptyAndThenThePlayersShipSailsToTheEnd()
    {
        Level();
        Battle_4_3 battle = null;
        Engine.Build(() =>
        {
            battle = Make<Battle_4_3>("Battle_4_3", 0, 1);
            Box(battle, 4, 4, true);
            Transform landing = Make("Landing", 3, 1.5f).transform;
            battle.point = Make("ShipPoint", 8, 10).transform;
            battle.endPoint = Make("EndPoint", 40, 5).transform;
            battle.playerDrakkar = Make<B_Move>("PlayerDrakkar", -10, 5).transform;
            battle.drakkars = new Battle_4_3_EnemyDrakkar[3];
            for (int i = 0; i < 3; i++)
            {
                var ship = battle.drakkars[i] = Make<Battle_4_3_EnemyDrakkar>("Drakkar" + i, 30, 10);
                ship.col = Box(ship, 6, 2);
                ship.speed = 20;
                ship.fallSpeed = new Vector3(0, -20, 0);
                ship.fallRot = Vector3.zero;
                // The first two ships carry four enemies and the last one six, which is why the
                // loop below expects 2, 2 and 3 pairs.
                for (int k = 0; k < (i == 2 ? 6 : 4); k++) ship.enemies.Add(Passenger(ship.transform, landing));
            }
        });
        OnLegs();
        Battle_4_3_EnemyDrakkar[] ships = battle.drakkars;
        for (int i = 0; i < 3; i++)
        {
            int pairs = i == 2 ? 3 : 2;
            for (int k = 0; k < pairs; k++)
            {
                // A crew member counts as dropped once it has left the ship, is alive and visible,
                // and stands on the landing at x 3. Both members of a pair arrive at that same
                // point, and one Strike is used per pair.
                StepUntil(() => Object.FindObjectsOfType<Enemy>().Any(e => e.transform.parent == null && !e.died
                    && e.GetComponent<SpriteRenderer>().enabled && e.transform.position.x == 3), 400);
                Strike();
            }
            // A ship with no crew left turns its collider into a trigger and falls. At a fall
            // speed of 20 per second, 10 frames drop it 4 units, which matches 0.02 s frames. It
            // keeps the ship point's x of 8.
            StepUntil(() => ships[i].col.isTrigger, 400);
            float y = ships[i].transform.position.y;
            Engine.Step(10);
            Assert.Equal(y - 4, ships[i].transform.position.y, 2);
            Assert.Equal(8f, ships[i].transform.position.x, 2);
        }
        // After the third ship falls, the player's ship must reach the end point, and its B_Move
        // is switched off on arrival.
        StepUntil(() => battle.playerDrakkar.position == battle.endPoint.position, 600);
        Assert.False(battle.playerDrakkar.GetComponent<B_Move>().enabled);
        NoErrors();
    }

    // ---- job 34: 5_1, the islands, their engines and the ship's boarders ----

    [Fact]
    public void BoardersDroppedOnTheIslandBreakItsEnginesOneByOneAndTheIslandTiltsOnceForEach()
    {
        Level();
        Island_5_1 island = null;
        Drakkar_5_1 ship = null;
        Engine.Build(() =>
        {
            island = Make<Island_5_1>("Island", 0, -1);
            island.gameObject.AddComponent<Animator>();
            island.rotateAngle = 5;
            foreach (bool right in new[] { true, false })
            {
                var engine = Make<Engine_5_1>(right ? "RightEngine" : "LeftEngine", right ? 10 : -10, 0, island.transform);
                // The engine's Enemy is disabled but kept, and it is what the boarders target.
                Foe(engine.gameObject, 1).enabled = false;
                engine.right = right; engine.health = 1;
                engine.point = Make("EnginePoint", right ? 8 : -8, 1.5f, engine.transform).transform;
                island.engines.Add(engine);
            }
            ship = Make<Drakkar_5_1>("Drakkar_5_1", 0, 12);
            ship.gameObject.AddComponent<Animator>();
            ship.countPerDrop = 2;
            ship.infoTo = island.gameObject;
            for (int i = 0; i < 2; i++)
            {
                Enemy boarder = Passenger(ship.transform, null);
                boarder.attackEnemy = true;
            }
        });
        // After a frame, the island holds the hero kinematic and unable to move; the Hit2 message
        // then releases him.
        Engine.Step();
        Assert.True(hero.rigidbody2D.isKinematic && hero.blockMovement);
        island.SendMessage("Hit2");
        Assert.False(hero.rigidbody2D.isKinematic || hero.blockMovement);

        // Seeding Unity's random generator keeps the boarders' drop repeatable from run to run.
        Random.seed = 3;
        // Ready drops both boarders (countPerDrop 2) in the next frame, which sets the stage to 1
        // and empties the ship's enemies list.
        ship.SendMessage("Ready");
        Engine.Step();
        Assert.Equal(1, ship.GetComponent<Animator>().GetInteger("stage"));
        Assert.Empty(ship.enemies);
        // A boarder counts as landed once it is parented to the island.
        StepUntil(() => ship.enemiesTeleported.All(e => e.transform.parent == island.transform), 100);
        // OrderBy sorts false before true, so the boarder aimed at RightEngine is handled first.
        // Each boarder must stand exactly at its engine's point, and one hit followed by 100
        // frames is expected to break that engine.
        foreach (Enemy boarder in ship.enemiesTeleported.OrderBy(e => e.enemyToAttack.name == "LeftEngine"))
        {
            Assert.True(boarder.enemyToAttack.GetComponent<Engine_5_1>().point.position == boarder.transform.position);
            boarder.SendMessage("Hit");
            Engine.Step(100);
        }
        Assert.Empty(island.engines);
        // Once both engines are broken and each has tilted the island once, the island must end
        // level at a z angle of 0.
        Assert.Equal(0f, Mathf.DeltaAngle(island.transform.eulerAngles.z, 0), 2);
        StepUntil(() => ship.GetComponent<Animator>().GetInteger("stage") == 2, 200);
        // Finish sets the island animator's state to 1 and locks the hero in place again.
        island.SendMessage("Finish");
        Assert.Equal(1, island.GetComponent<Animator>().GetInteger("state"));
        Assert.True(hero.rigidbody2D.isKinematic && hero.blockMovement);
        // The engines' Enemy takes the boarders' damage too, which the game logs as an error.
        Assert.All(Debug.errors, e => Assert.Contains(e, new[] { "dmg from bot or env!", "target cleared!" }));
    }

    [Fact]
    public void TheBoardersShipDropsAShortLastWaveAndStopsDroppingOnceEmpty()
    {
        // Three crew with two per drop: the first wave holds 2 and the next holds 1, and each wave
        // is destroyed before the next frame. With the ship empty, it reaches stage 2 and
        // readyToDrop turns false.
        Level();
        Drakkar_5_1 ship = null;
        Engine.Build(() =>
        {
            ship = Make<Drakkar_5_1>("Drakkar_5_1", 0, 12);
            ship.gameObject.AddComponent<Animator>();
            ship.countPerDrop = 2;
            for (int i = 0; i < 3; i++) Passenger(ship.transform, null);
        });
        ship.SendMessage("Ready");
        foreach (int wave in new[] { 2, 1 })
        {
            Engine.Step();
            Assert.Equal(wave, ship.enemiesTeleported.Count);
            ship.enemiesTeleported.ForEach(e => Object.Destroy(e.gameObject));
        }
        Engine.Step(200);
        Assert.Equal(2, ship.GetComponent<Animator>().GetInteger("stage"));
        Assert.False(ship.readyToDrop);
        NoErrors();
    }

    // ---- job 34: 1_3, the acid room ----

    [Fact]
    public void TurningTheThreeValvesStopsTheirLeaksOpensTheDoorAndDrainsTheAcidRoom()
    {
        Level();
        Valve[] valves = new Valve[3];
        GameObject acid = null, door = null;
        Engine.Build(() =>
        {
            var room = Make<Env_1_3_AcidRoomController>("1_3_AcidRoomController");
            room.acid = acid = Make("AcidPool", 30, -5);
            room.speed = 50;
            for (int i = 0; i < 3; i++)
            {
                valves[i] = Make<Valve>("Valve" + i, 8 * i, 1);
                // useRadius 2 with valves 8 units apart means the hero must walk up to each valve
                // in turn before it becomes his interaction object.
                valves[i].useRadius = 2; valves[i].rotationSpeed = 2; valves[i].returnTime = 10; valves[i].wall = true;
                valves[i].gameObject.AddComponent<Valve_1_3_acid>().emmiter = Make<ParticleSystem>("Leak", 8 * i, 3, valves[i].transform);
            }
            var doors = valves[2].gameObject.AddComponent<Env_1_3_ValveDoors>();
            doors.door = door = Make("Door", 20, 2);
            // The door starts at y 2 and l is 4, so the door ends at 2 - 4 × the last valve's
            // position. For example, a position of 0.75 puts it at y -1.
            doors.l = 4;
        });
        Engine.Step();
        for (int i = 0; i < 3; i++)
        {
            if (i > 0)
            {
                Click("GoRight");
                StepUntil(() => hero.interactionObject == valves[i].gameObject, 200);
            }
            // E starts using the valve. The hero then keeps GoRight input until that valve's
            // Valve_1_3_acid switches itself off and hides the leak emitter.
            Press(KeyCode.E);
            Assert.True(valves[i].use);
            Click("GoRight");
            StepUntil(() => !valves[i].GetComponent<Valve_1_3_acid>().enabled, 100);
            Assert.False(valves[i].GetComponent<Valve_1_3_acid>().emmiter.gameObject.activeSelf);
            // Stopping and jumping lets go of the valve. StopLanding is sent by hand after
            // touching down, and by then the valve must no longer be in use.
            Click("Stop");
            Click("Jump");
            Engine.Step(10);
            StepUntil(() => hero.grounded, 300);
            hero.SendMessage("StopLanding");
            Assert.False(valves[i].use);
        }
        // The last valve stays part-turned, between 0.5 and 0.99, and the door follows that value.
        // With all three valves done, the acid pool (speed 50) must drain below y -100.
        Assert.InRange(valves[2].position, 0.5f, 0.99f);
        Assert.Equal(2 - 4 * valves[2].position, door.transform.position.y, 1);
        StepUntil(() => acid.transform.position.y < -100, 300);
        NoErrors();
    }

    [Fact]
    public void TheHerosTrickBreaksTheTransformerToRaiseTheGatesWhileTheAcidPatrolsAndLimitsHisSpeed()
    {
        Level();
        Transformator_1_3 transformer = null;
        Acid_1_3 acid = null;
        Enviroment_1_3 background = null;
        Engine.Build(() =>
        {
            transformer = Make<Transformator_1_3>("Transformator", 1.5f, 1);
            Box(transformer, 2, 2, true);
            transformer.gameObject.AddComponent<SpriteRenderer>();
            transformer.brokenSprite = new Sprite { name = "broken" };
            transformer.indicator = Make<SpriteRenderer>("Indicator", 1.5f, 3).gameObject;
            transformer.onIndicator = new Sprite { name = "on" };
            transformer.gates = Make("Gates", 10, 2);
            transformer.l = 3; transformer.gateSpeed = 0.5f;
            acid = Make<Acid_1_3>("Acid", -10, -3);
            acid.waypoint = new[] { Make("AcidPoint0", -10, 0).transform, Make("AcidPoint1", -4, 0).transform };
            acid.loop = false;
            background = Make<Enviroment_1_3>("Background", 0, 5);
            background.gameObject.AddComponent<SpriteRenderer>();
            background.speed = 1;
        });
        Engine.Step(2);
        // Two frames into the level, the hero's speed limit is expected to be 3 / 1.15, about
        // 2.609.
        Assert.Equal(3 / 1.15f, hero.speedlimit, 3);
        Assert.Same(transformer.gameObject, hero.interactionObject);
        // The hero starts inside the transformer's trigger, so E works at once. It breaks the
        // transformer and swaps in both the broken sprite and the lit indicator sprite.
        Press(KeyCode.E);
        Assert.True(transformer.broken);
        Assert.Same(transformer.brokenSprite, transformer.GetComponent<SpriteRenderer>().sprite);
        Assert.Same(transformer.onIndicator, transformer.indicator.GetComponent<SpriteRenderer>().sprite);
        // With l 3 and gateSpeed 0.5, the gates rise from y 2 to at least 5; CloseGates brings
        // them back down to 2.
        StepUntil(() => transformer.gates.transform.position.y >= 5, 60);
        Engine.Step(5);
        transformer.CloseGates();
        StepUntil(() => transformer.gates.transform.position.y <= 2, 60);

        // By the time the hero's speed limit reaches 0, the acid has finished its single run (loop
        // off) and stands at x -4. The background follows the camera's x and scrolls its texture
        // to the right.
        StepUntil(() => hero.speedlimit == 0, 300);
        Assert.Equal(-4f, acid.transform.position.x, 0);
        Assert.Equal(Camera.main.transform.position.x, background.transform.position.x);
        Assert.True(background.renderer.material.mainTextureOffset.x > 0);
        // Only the hero coming or going changes what he may use.
        hero.transform.position = new Vector3(1.5f, 1, 0);
        // A gravity-free crate passing through the trigger must not change what the hero may use.
        // Only the hero leaving clears it, and putting the crate back afterwards does not restore
        // it.
        Transform crate = Make("Crate", 1.5f, 1).transform;
        Box(crate, 1, 1); Body(crate, false).gravityScale = 0;
        Engine.Step(2);
        crate.position = Vector3.up * 30;
        Engine.Step(2);
        Assert.Same(transformer.gameObject, hero.interactionObject);
        hero.transform.position = new Vector3(40, 1, 0);
        Engine.Step(2);
        crate.position = transformer.transform.position;
        Engine.Step(2);
        Assert.Null(hero.interactionObject);
        NoErrors();
    }

    // ---- job 34: 2_1, the truck chase ----

    [Fact]
    public void TheHeroFallingOffTheRoadIsPutBackOnTheLastCarAndTruckZonesSendTheTruckBackAndReturnIt()
    {
        Level();
        LevelControl_2_1_New control = null;
        Car_2_1[] cars = new Car_2_1[2];
        Level_2_1_throwObject thrown = null;
        Engine.Build(() =>
        {
            control = Make<LevelControl_2_1_New>("LevelControl_2_1", 0, 1.5f);
            control.truck = Make("Truck", -20, 2).transform;
            control.truckSpeed = 10; control.damage = 1; control.HitEffect = Prefab("CarHit");
            for (int i = 0; i < 2; i++)
            {
                cars[i] = Make<Car_2_1>("Car" + i, 20 + 40 * i, 2);
                Box(cars[i], 4, 2);
                cars[i].speedHorizontal = 1; cars[i].powerHorizontal = 0.5f; cars[i].speedVertical = 1; cars[i].powerVertical = 0.3f; cars[i].moveDownSpeed = 2;
            }
            control.lastCar = cars[0];
            Box(Make<TruckZone>("HideZone", 20, 6.5f), 4, 1, true).GetComponent<TruckZone>().hide = true;
            Box(Make<TruckZone>("ReturnZone", 20, 5), 4, 1, true).GetComponent<TruckZone>().point = Make("TruckPoint", 0, 2).transform;
            thrown = Make<Level_2_1_throwObject>("Thrown", 50, 6, cars[1].transform);
            thrown.gameObject.AddComponent<Obstacle>();
            thrown.speed = new Vector2(-5, 5); thrown.wait = 0.1f; thrown.warning = Prefab("Warning");
        });
        int health = hero.health;
        // Falling off the road puts the hero back on lastCar, which is cars[0], and costs
        // control.damage, here 1 health.
        StepUntil(() => hero.transform.position.y > 5, 100);
        Assert.Equal(cars[0].transform.position.x, hero.transform.position.x, 0);
        Assert.Equal(health - 1, hero.health);
        // The zones above the car bring the truck to the TruckPoint at x 0. While they act, the
        // camera controller is off, the hero is blocked, and only the last car moves down, until
        // the camera is given back.
        StepUntil(() => !Camera.main.GetComponent<CameraController>().enabled, 50);
        Assert.Equal(0f, control.truck.position.x, 0);
        Assert.True(hero.blockMovement);
        Assert.True(cars[0].moveDown && !cars[1].moveDown);
        StepUntil(() => Camera.main.GetComponent<CameraController>().enabled, 300);
        Assert.False(hero.blockMovement);
        // By then the thrown object has left car 1 and a warning has appeared. It switches its
        // Obstacle on once it is at or below y 2.
        Assert.NotNull(GameObject.Find("Warning(Clone)"));
        Assert.Null(thrown.transform.parent);
        StepUntil(() => thrown.GetComponent<Obstacle>().enabled, 200);
        Assert.True(thrown.transform.position.y <= 2);
        NoErrors();
    }

    [Fact]
    public void TheScriptedChaseCarriesTheHeroAlongItsWaypointsAnObstacleStopsHimDeadAndSpaceJumps()
    {
        Level();
        LevelControl_2_1 chase = null;
        Engine.Build(() =>
        {
            chase = Make<LevelControl_2_1>("LevelControl_2_1");
            chase.waypoints = new[] { Make("Way0", 10, 0).transform, Make("Way1", 30, 0).transform, Make("Way2", 90, 0).transform };
            chase.speed = 10; chase.acceleration = 20; chase.jumpHeight = 2; chase.trackWidth = 1;
            chase.truck = Make("Truck", 0, 6); chase.truck2 = Make("Truck2", 0, 6);
            chase.truck2Offset = 100; chase.truck2spawnRate = 100; chase.truck2ChangeLineRate = 1;
            chase.spawnPoint = Make("Truck2Spawn", 200, 6).transform;
            chase.truck2Objects = new[] { Prefab<Obstacle>("Crate").gameObject };
            Make<Obstacle>("Barrier", 20, 1).lenght = 2;
        });
        // The chase takes over the hero: his component is off and his body kinematic. The second
        // truck's spawned Crate clone is parented to that truck.
        Engine.Step(5);
        Assert.False(hero.enabled);
        Assert.True(hero.rigidbody2D.isKinematic);
        Assert.Equal(chase.truck2.transform, GameObject.Find("Crate(Clone)").transform.parent);
        // The barrier at x 20, with lenght 2, stops the hero, so 10 more frames move him at most 1
        // unit.
        StepUntil(() => hero.transform.position.x > 19, 300);
        float x = hero.transform.position.x;
        Engine.Step(10);
        Assert.InRange(hero.transform.position.x - x, 0, 1);
        StepUntil(() => chase.curPoint == 2, 300);
        // Space on the last segment jumps, so jumpoffset rises above 1 with jumpHeight 2. The hero
        // must then end exactly at the last waypoint's x of 90.
        Press(KeyCode.Space);
        StepUntil(() => chase.jumpoffset > 1, 30);
        StepUntil(() => hero.transform.position.x == 90, 600);
        Engine.Step();
        NoErrors();
    }

    // ---- job 34: tears, and the ending of 2_5 ----

    [Fact]
    public void TheHeroOpensAndClosesATearObjectsCrossingItMoveWorldsAndThe25EndingOpensItAndRollsTheTrain()
    {
        Level();
        Tear tear = null;
        GameObject ghost = null, special = null, train = null;
        TearInteractor crate = null;
        Engine.Build(() =>
        {
            tear = Make<Tear>("Tear", -3, 6);
            Box(tear, 4, 4, true);
            tear.gameObject.AddComponent<SpriteRenderer>();
            tear.cam = Make<Camera>("TearCamera");
            tear.overlay = Make("TearOverlay");
            var overlay = tear.overlay.AddComponent<Tear_Overlay>();
            overlay.cam = Make<Camera>("OverlayCamera");
            Make<SpriteRenderer>("OverlayImage", 0, 0, overlay.transform);
            tear.cracks = Make("Cracks");
            tear.useDist = 6; tear.radius = 6; tear.usable = true;
            ghost = Make("Ghost", -6, 1);
            Box(ghost.transform, 1, 1); Body(ghost.transform, false);
            ghost.AddComponent<ColorChanger>();
            Make<ColorChanger>("GhostPart", -6, 2, ghost.transform);
            tear.underWorldObjects.Add(ghost);
            special = Make("SpecialBridge");
            tear.specialObjs = new[] { new Tear.SpecialObj { obj = special, disableGO = true } };
            crate = Make<TearInteractor>("Crate", -3, 10);
            Box(crate, 1, 1); Body(crate, false);
            crate.canEnterTear = crate.canExitTear = true;
            var ending = Make<EndLevel_2_5>("EndLevel_2_5", 12, 1);
            Box(ending, 2, 4, true);
            ending.tear = tear;
            ending.train = train = Make("Train", -20, 2);
            ending.trainSpeed = 500;
            ending.LookPoint = Make("LookPoint", 2, 5).transform;
            ending.blackScreen = Make<SpriteRenderer>("EndBlackScreen");
        });
        // The tear starts closed. Its sprite, overlay and the special bridge are hidden, and the
        // under-world ghost is a kinematic trigger with both colour changers off.
        Engine.Step();
        Assert.False(tear.renderer.enabled || tear.overlay.activeSelf || special.activeSelf);
        Assert.True(ghost.collider2D.isTrigger && ghost.rigidbody2D.isKinematic);
        Assert.False(ghost.GetComponent<ColorChanger>().enabled || ghost.transform.GetChild(0).GetComponent<ColorChanger>().enabled);

        // Within useDist 6, E opens the tear. The ghost turns solid, the cracks hide, and only the
        // child's colour changer is switched on; a second E closes the tear again.
        Press(KeyCode.E);
        Assert.True(tear.opened && tear.renderer.enabled && special.activeSelf);
        Assert.False(ghost.collider2D.isTrigger || ghost.rigidbody2D.isKinematic || tear.cracks.activeSelf);
        Assert.True(ghost.transform.GetChild(0).GetComponent<ColorChanger>().enabled);
        // One frame after opening, the overlay image shows the overlay camera's render texture.
        Engine.Step();
        Assert.Same(tear.overlay.GetComponent<Tear_Overlay>().cam.targetTexture, tear.overlay.transform.GetChild(0).renderer.material.mainTexture);
        Press(KeyCode.E);
        Assert.False(tear.opened || special.activeSelf);

        // The crate falls from y 10 into the tear, which puts it on layer 12 at z 10. Falling out
        // returns it to layer 0 and keeps it out of underWorldObjects.
        StepUntil(() => crate.inTear, 100);
        Assert.Equal(12, crate.gameObject.layer);
        Assert.Equal(10f, crate.transform.position.z);
        StepUntil(() => !crate.inTear, 100);
        Assert.Equal(0, crate.gameObject.layer);
        Assert.DoesNotContain(crate.gameObject, tear.underWorldObjects);

        // Walking right to the ending trigger at x 12 blocks the hero, opens the tear and takes
        // the camera from its controller. By the time the GUI reports the end, the train has
        // rolled from x -20 to past 0.
        Click("GoRight");
        StepUntil(() => hero.blockMovement, 100);
        Assert.True(tear.opened);
        Assert.False(Camera.main.GetComponent<CameraController>().enabled);
        StepUntil(() => GUIManager.instance.ended, 400);
        Assert.True(train.transform.position.x > 0);
        NoErrors();
    }

    // ---- job 34: the eagle ride, and the end of level 1 ----

    [Fact]
    public void TheHeroJumpingOnTheIdlingEagleRidesItToItsDestinationAndIsLetGoOnTheLedge()
    {
        Level();
        Eagle eagle = null;
        GameObject ledge = null;
        Engine.Build(() =>
        {
            eagle = Make<Eagle>("Eagle", 7, 3);
            eagle.idleWaypoint1 = Make("EagleIdle1", 6.5f, 3).transform;
            eagle.idleWaypoint2 = Make("EagleIdle2", 7.5f, 3).transform;
            eagle.destination = Make("EagleDestination", 25, 3).transform;
            eagle.flySpeed = 5; eagle.idleFlySpeed = 1;
            eagle.graphics = Make("EagleGraphics", 7, 3, eagle.transform);
            var bob = eagle.graphics.AddComponent<Eagle_Levitating>();
            bob.speed = 2; bob.offset = 0.5f; bob.eagle = eagle;
            var back = Make<Eagle_Collider>("EagleBack", 7, 2.5f, eagle.transform);
            Box(back, 6, 1).gameObject.layer = Scenes.GroundLayer;
            back.eagle = eagle;
            ledge = Make("Ledge", 31, 2.5f);
            Box(ledge.transform, 6, 1).gameObject.layer = Scenes.GroundLayer;
        });
        // Levitating moves the graphics off y 3 while the eagle idles.
        Engine.Step(10);
        Assert.NotEqual(3f, eagle.graphics.transform.position.y);
        // Walking right and jumping lands the hero on EagleBack, the ground-layer collider. That
        // starts the flight to the destination with the hero parented to the eagle.
        Click("GoRight");
        Engine.Step(10);
        Click("Jump");
        Click("Stop");
        StepUntil(() => eagle.state == Eagle.State.FlyToDestination, 100);
        Assert.Same(eagle.transform, hero.transform.parent);
        // With the eagle at x 25, the hero must be between 22 and 28. StopLanding and GoRight then
        // walk him onto the ledge at x 31, where he is unparented and takes the ledge as ground
        // with its velocity.
        StepUntil(() => eagle.transform.position.x == 25, 300);
        Assert.InRange(hero.transform.position.x, 22, 28);
        hero.SendMessage("StopLanding");
        Click("GoRight");
        StepUntil(() => hero.transform.parent == null, 100);
        Assert.Same(ledge, hero.ground);
        Assert.True(hero.useGroundVelocity);
        NoErrors();
    }

    [Fact]
    public void ReachingTheEndOfLevel1LoadsLevel2AndRemembersIt()
    {
        // Level 2 is registered as scene index 2 beforehand. EndLevel1's trigger at the hero's
        // spot then loads it and stores 2 under the Level player pref.
        Engine.AddScene(2, "level_2", () => Scenes.Obj("Level2"));
        Level();
        Engine.Build(() => Box(Make<EndLevel1>("EndLevel1", 0, 1), 2, 2, true));
        Engine.Step(2);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
        NoErrors();
    }
}
