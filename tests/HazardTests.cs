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
            var acid = Box("Acid", 0, 1, 6, 2, true).AddComponent<Acid>();
            acid.damageRate = 0.5f;
            acid.gameObject.AddComponent<AudioSource>();
        });
        Engine.Step(30);
        Assert.Equal(hero.maxHealth - 2, hero.health);
        Assert.True(GameObject.Find("Acid").audio.isPlaying);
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
            strict.damageRate = 0.5f; strict.onlyPlayer = true;
            bather = Foe<Enemy>(-20, e => { e.spotRadius = 0; e.rigidbody2D.isKinematic = false; e.health = 10; });
            dry = Foe<Enemy>(-30, e => { e.spotRadius = 0; e.rigidbody2D.isKinematic = false; });
            hurt = Box("Hurt", 0, 1, 2, 2, true);
            hurt.AddComponent<HurtZone>().damage = 2;
            Box("Touch", 6, 1, 1, 2, true).AddComponent<TouchDamage>().damage = 1;
            var spray = Obj("Spray", 30, 1).AddComponent<AcidSpays>();
            spray.point = Obj("Nozzle", 20, 1, spray.transform).transform;
            spray.point.forward = Vector3.left;
            spray.rate = 5; spray.offset = 0.5f; spray.mask = 1; spray.damage = 1;
            spray.warmEffect = Prefab("Warm"); spray.effect = Prefab("Jet");
            pool = Box("Pool", 40, 1, 2, 2, true);
            var fading = pool.AddComponent<Acid_1_5>();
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
            train.GetComponent<BoxCollider2D>().isTrigger = true;
            train.AddComponent<Train>().damage = 4;
            train.AddComponent<TearInteractor>();
            zone = Box("Rails", -40, 1, 10, 4, true).AddComponent<TrainsZone>();
            zone.gameObject.AddComponent<AudioSource>();
            zone.trainPrefab = train; zone.iconPrefab = Prefab("TrainIcon"); zone.tearPrefab = Prefab("Tear");
            zone.spawnPointL = Obj("Left", -90, 1).transform; zone.spawnPointR = Obj("Right", 10, 1).transform;
            zone.spawnRate = 5.5f;
        });
        Engine.Step(300);
        Assert.Equal(0, Count("Train(Clone)"));
        hero.transform.position = new Vector3(-40, 1, 0);
        Engine.Step(2);
        Assert.True(zone.on);
        Assert.Same(zone.gameObject, hero.interactionObject);
        zone.SendMessage("DoTrick");
        Assert.Equal(-30, GameObject.Find("Tear(Clone)").transform.position.x);
        Assert.True(StepUntil(() => Count("Train(Clone)") == 1, 300));
        Assert.Equal(1, Count("TrainIcon(Clone)"));
        Assert.True(StepUntil(() => hero.health == hero.maxHealth - 2, 100));
        Assert.True(zone.audio.isPlaying);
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
            stages.tubes = tubes; stages.wait1Time = stages.wait2Time = stages.wait3Time = 0.1f;
            a = Obj("WaveA", 61, 0); b = Obj("WaveB", 62, 0);
            stages.waves = new[] { new Shosse_Truck_Stages.Wave { enemies = new[] { a } }, new Shosse_Truck_Stages.Wave { enemies = new[] { b } } };
            foreach (string n in new[] { "StartScene", "EndScene" })
            {
                var scene = Obj(n, 60, 0).AddComponent<CutScene_Points>();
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
        stages.SendMessage("DoBehaviour");
        Engine.Step();
        Assert.False(a.activeSelf || b.activeSelf);
        Assert.True(StepUntil(() => a.activeSelf, 200));
        Assert.True(hero.blockMovement);
        Assert.True(StepUntil(() => Count("Up(Clone)") == 1, 50));
        Object.Destroy(a);
        Engine.Step(2);
        Assert.True(b.activeSelf);
        Object.Destroy(b);
        Assert.True(StepUntil(() => !block.activeSelf, 300));
        Assert.Equal(1, Count("Fall(Clone)"));
        Assert.False(cars.activeSelf);
        Assert.Equal(0.9f, tubes.lights[0].color.a, 1);

        Assert.True(chase.position.x > 100);
        hero.transform.position = new Vector3(8, 1, 0);
        Engine.Step(5);
        float x = chase.position.x;
        Engine.Step(5);
        Assert.True(chase.position.x < x);
        hero.transform.position = new Vector3(12, 1, 0);
        Engine.Step(2);
        Assert.Equal(20, chase.position.x, 0);

        hero.transform.position = Vector3.up;
        Assert.True(StepUntil(() => Game.instance.dead, 300));
        Assert.Equal(0, Count("RoadBlock"));
        Assert.Equal(2, Count("Rubble(Clone)"));
        Assert.Empty(Debug.errors);
    }
}
