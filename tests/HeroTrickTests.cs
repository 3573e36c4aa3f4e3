using UnityEngine;
using Xunit;

public class HeroTrickTests : HeroWorld
{
    [Fact]
    public void HeroRidesALiftUpByATrickAndATrickOnAButtonMovesItsDoor()
    {
        Level();
        Lift lift = Build(() =>
        {
            var l = Box("Lift", -30, 0.5f, 4, 3, layer: Scenes.GroundLayer).AddComponent<Lift>();
            l.speed = 1;
            l.l = 5;
            l.useRadius = 3;
            return l;
        });
        hero.transform.position = new Vector3(-30, 3, 0);
        Engine.Step(5);
        Click("Hit");
        Engine.Step(60);
        Assert.Equal(5.5f, lift.transform.position.y, 1);
        Assert.Equal(8f, hero.transform.position.y, 0);
        Assert.True(hero.grounded);

        hero.transform.position = new Vector3(-10, 1, 0);
        B_Move door = Build(() => Box("Door", -5, 2, 1, 4).AddComponent<B_Move>());
        door.speed = 1;
        Build(() => new GameObject("Button").AddComponent<Button_Move>()).Set(b =>
        {
            b.transform.position = new Vector3(-10, 1, 0);
            b.useDist = 2;
            b.obj = door;
            b.pos = new Vector3(-5, 6, 0);
        });
        Engine.Step(5);
        Click("Hit");
        Engine.Step(30);
        Assert.Equal(6f, door.transform.position.y, 0);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HeroGrindsARailHeTouchesInATrickAndJumpsOff()
    {
        Level(-26);
        Rails rail = Build(() => Box("Rail", -18, 3, 10, 0.4f, layer: Scenes.GroundLayer).AddComponent<Rails>());
        rail.customSparks = Build(() => new GameObject("Sparks").Set(g => g.AddComponent<ParticleSystem>()));
        Click("Jump");
        Engine.Step(2);
        Click("Hit");
        Engine.Step(2);
        hero.transform.position = new Vector3(-24.2f, 4.1f, 0);
        hero.rigidbody2D.velocity = new Vector2(8, 0);
        Click("GoRight");
        Click("Hit");
        Engine.Step(20);
        Assert.Same(rail, hero.rail);
        Assert.Equal(6, State);
        Assert.Equal(4.2f, hero.transform.position.y, 1);
        Assert.True(rail.sparks.particleSystem.enableEmission);
        Click("Jump");
        Engine.Step(5);
        Assert.Null(hero.rail);
        Assert.False(rail.collider2D.enabled);
        Engine.Step(25);
        Assert.True(rail.collider2D.isTrigger && rail.collider2D.enabled);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void HeroTurnsAValveHeGripsAndJumpsOffIt()
    {
        Level();
        Valve valve = Build(() => new GameObject("Valve").AddComponent<Valve>().Set(v =>
        {
            v.transform.position = new Vector3(-30, 1.4f, 0);
            v.useRadius = 2;
            v.returnTime = 1;
            v.rotationSpeed = 1;
        }));
        Engine.Step(2);
        Assert.Same(valve.gameObject, hero.interactionObject);
        Click("Hit");
        Click("GoRight");
        Engine.Step(25);
        Assert.True(valve.use);
        Assert.Equal(0.5f, valve.position, 1);
        Assert.Equal(valve.transform.position, hero.transform.position);
        Click("Jump");
        Assert.False(valve.use);
        Assert.Null(hero.interactionObject);
        Engine.Step(25);
        Assert.Equal(0f, valve.position);
        Assert.True(hero.transform.position.y > 5);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void AGroundTrickOnABreakablePlateLeapsAndBreaksIt()
    {
        Level();
        Plate plate = Build(() =>
        {
            var p = Box("Plate", -30, 1, 4, 2, layer: Scenes.GroundLayer).AddComponent<Plate>();
            p.transform.parent = new GameObject("Plates").transform;
            p.breakTrick = true;
            var part = new GameObject("Shard").AddComponent<Rigidbody2D>();
            part.isKinematic = true;
            p.parts = new[] { part };
            return p;
        });
        hero.transform.position = new Vector3(-30, 3, 0);
        Engine.Step(10);
        Assert.Same(plate.gameObject, hero.interactionObject);
        Click("Hit");
        Assert.True(hero.blockMovement);
        Engine.Step(75);
        hero.SendMessage("BreakPlates");
        hero.SendMessage("StopBreakPlatesTrick");
        Assert.True(plate.collider2D.isTrigger);
        Assert.False(plate.parts[0].isKinematic);
        Assert.False(hero.blockMovement);
        Assert.Null(hero.interactionObject);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void ATrickRampFlipsTheHeroOnlyAtSpeed()
    {
        Level(-36);
        Build(() => new GameObject("Ramp").AddComponent<Trick_Ramp_rotate>().Set(r =>
        {
            r.transform.position = new Vector3(-33, 1, 0);
            r.useRadius = 4;
            r.rotateSpeed = 1000;
            r.height = 15;
        }));
        Engine.Step(2);
        Click("Hit");
        Engine.Step(10);
        Assert.False(hero.blockMovement);

        hero.transform.position = new Vector3(-45, 1, 0);
        Click("GoRight");
        Engine.Step(60);
        Click("Hit");
        Engine.Step(8);
        Assert.True(hero.blockMovement);
        Engine.Step(22);
        Assert.True(hero.transform.position.y > 2);
        Assert.False(hero.blockMovement);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void TheFireDemonsBallsAndTheBeamHitEnemiesButNotTheHero()
    {
        Level();
        Enemy foe = Foe(-24);
        hero.spTrickPrefab_df = Build(() =>
        {
            GameObject ball = Prefab("FireBall");
            ball.AddComponent<CircleCollider2D>().isTrigger = true;
            ball.AddComponent<FireBall>().damageRadius = 1;
            var st = Prefab("FireDemon").AddComponent<ST_Fire_Demon>();
            st.height = 1;
            st.fireBallPrefab = ball;
            st.fireBallCount = 4;
            st.demon = new GameObject("Demon");
            st.demon.transform.parent = st.transform;
            st.demon.SetActive(false);
            return st.gameObject;
        });
        GUIManager.instance.Demon();
        Engine.Step(10);
        Assert.True(hero.blockMovement);
        Engine.Step(120);
        Assert.True(foe.died);
        Assert.False(hero.died);
        Assert.False(hero.blockMovement);

        foe = Foe(-26);
        hero.spTrickPrefab_beam = Build(() =>
        {
            var beam = Prefab("Beam").AddComponent<ST_Beam>();
            beam.gameObject.AddComponent<LineRenderer>();
            beam.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            beam.lenght = 8;
            beam.width = 1;
            beam.damage = 5;
            beam.height = 2;
            return beam.gameObject;
        });
        GUIManager.instance.Beam();
        Engine.Step(30);
        Assert.True(hero.rigidbody2D.isKinematic);
        Assert.Equal(3f, hero.transform.position.y, 1);
        Engine.Step(80);
        Assert.Equal(5, foe.health);
        Assert.False(hero.rigidbody2D.isKinematic);
        Assert.Null(GameObject.Find("Beam(Clone)"));
        Assert.Empty(Debug.errors);
    }
}
