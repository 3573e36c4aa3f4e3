/*
 * Tests the pet on level 1: chasing and eating food, facing the way it walks, stopping at a ledge,
 * and following the hero by walking or teleporting. Pet builds the pet inside Engine.Build with
 * its collider, movement check, eating range, idle settings and teleport effect templates. Each
 * test runs frames and then checks position, y rotation (0 or 180), scale, state and how many
 * teleport effect clones exist.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PetTests : World
{
    /// <summary>
    /// Food is searched for only on this layer, through pet.eating.mask.
    /// </summary>
    const int FoodLayer = 9;

    static GameObject Box(string name, Vector3 at, Vector2 size, int layer)
    {
        var g = new GameObject(name) { layer = layer };
        g.transform.position = at;
        g.AddComponent<BoxCollider2D>().size = size;
        return g;
    }

    // The pet as a level holds it next to level 1's hero: pivot at its feet, drag standing in for
    // the ground's friction, eating particles under a helper, teleport effects as prefabs.
    static Zubastik_pet Pet(Vector3 feet)
    {
        Zubastik_pet pet = null;
        Engine.Build(() =>
        {
            var g = new GameObject("Zubastik");
            g.transform.position = feet;
            g.AddComponent<Rigidbody2D>().drag = 10;
            var box = g.AddComponent<BoxCollider2D>();
            box.size = new Vector2(1, 1);
            // The offset lifts the unit box by half its height, which puts the pivot at the bottom
            // edge. That is why the tests expect y 0 on level ground and y 4 on a ledge whose top
            // is at 3.5 + 0.5.
            box.offset = new Vector2(0, 0.5f);
            pet = g.AddComponent<Zubastik_pet>();
            pet.anim = g.AddComponent<Animator>();
            pet.eatAudio = g.AddComponent<AudioSource>();
            var particles = new GameObject("EatParticles");
            particles.transform.parent = g.transform;
            new GameObject("Crumbs").AddComponent<ParticleSystem>().transform.parent = particles.transform;
            pet.eatParticles = particles.AddComponent<ParticleSystemHelper>();
            pet.speed = 4;
            // The movement check uses the values 1, 0.5 and 1 and looks only at the ground layer.
            // The ledge test relies on this check to stop the pet at the edge.
            pet.checkMovement.dist = 1; pet.checkMovement.height = 0.5f; pet.checkMovement.downDist = 1;
            pet.checkMovement.mask = 1 << Scenes.GroundLayer;
            pet.eating.range = 6; pet.eating.mask = 1 << FoodLayer;
            pet.idle.changePosRate = new Vector2(100, 100);
            pet.idle.timer = 100;
            var prefabs = new GameObject("PetPrefabs");
            // The holder is inactive, so the effect objects act only as templates. Their copies
            // are counted by the names TeleportStart(Clone) and TeleportEnd(Clone).
            prefabs.SetActive(false);
            pet.effects.teleportEffectStart = new GameObject("TeleportStart");
            pet.effects.teleportEffectEnd = new GameObject("TeleportEnd");
            pet.effects.teleportEffectStart.transform.parent = pet.effects.teleportEffectEnd.transform.parent = prefabs.transform;
        });
        return pet;
    }


    [Fact]
    public void PetChasesFoodEatsItAndGrowsStillFacingIt()
    {
        Load(Scenes.Level1Index);
        Zubastik_pet pet = Pet(new Vector3(-8, 0, 0));
        Zubastik_pet_eatable food = null;
        Engine.Build(() =>
        {
            GameObject g = Box("Bone", new Vector3(-3, 0.5f, 0), new Vector2(0.5f, 0.5f), FoodLayer);
            g.GetComponent<BoxCollider2D>().isTrigger = true;
            food = g.AddComponent<Zubastik_pet_eatable>();
            food.TimeToEat = 0.5f;
        });
        // The food is 5 units to the pet's right, inside the eating range of 6, and 40 frames are
        // enough for the pet to reach it and start eating.
        Engine.Step(40);
        Assert.Equal(Zubastik_pet.States.eat, pet.state);
        Assert.True(pet.eatAudio.isPlaying);
        Assert.True(pet.eatParticles.GetComponentInChildren<ParticleSystem>().enableEmission);
        float biggest = 0, turned = 0;
        for (int i = 0; i < 60; i++)
        {
            Engine.Step();
            biggest = Mathf.Max(biggest, pet.transform.localScale.x);
            turned = Mathf.Max(turned, pet.transform.eulerAngles.y);
        }
        // A destroyed Unity object compares as false, so this checks that the food was eaten.
        Assert.False(food);
        // While eating, the pet grows to a peak x scale of 1.3 and settles at 1.1. Its y rotation
        // never leaves 0, so it keeps facing the food on its right.
        Assert.Equal(1.3f, biggest, 3);
        Assert.Equal(1.1f, pet.transform.localScale.x, 3);
        Assert.Equal(0, turned);
        Assert.Equal(0, pet.transform.position.y, 2);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PetFacingLeftProbesTheGroundOnItsLeftAndStopsAtTheLedge()
    {
        Load(Scenes.Level1Index);
        Engine.Build(() => Box("Ledge", new Vector3(4.5f, 3.5f, 0), new Vector2(5, 1), Scenes.GroundLayer));
        Zubastik_pet pet = Pet(new Vector3(5, 4, 0));
        // The idle target lies left of the pet and below the ledge, so the pet turns to 180 and
        // walks left. The ledge spans x 2 to 7, and the pet must stop between 2 and 3.5 while
        // still standing at height 4.
        pet.idle.currentPos = new Vector3(-3, 1, 0);
        Engine.Step(100);
        Assert.Equal(180, pet.transform.eulerAngles.y, 2);
        Assert.InRange(pet.transform.position.x, 2, 3.5f);
        Assert.Equal(4, pet.transform.position.y, 2);
        Assert.Empty(Debug.errors);
    }

    [Fact]
    public void PetWalksBackPastEightAndTeleportsPastTenAtMostOnceInTwoSeconds()
    {
        Load(Scenes.Level1Index);
        Zubastik_pet pet = Pet(new Vector3(-9, 0, 0));
        // Starting 9 units behind the hero, the pet walks toward him. After 60 frames it is
        // between -5.5 and -1, with no teleport yet.
        Engine.Step(60);
        Assert.InRange(pet.transform.position.x, -5.5f, -1);
        Assert.Equal(0, Count("TeleportStart(Clone)"));

        // At 30 units away, one frame is enough for the pet to teleport next to the hero, leaving
        // one start effect and one end effect.
        pet.transform.position = new Vector3(-30, 0, 0);
        Engine.Step();
        Assert.Equal(Hero.instance.transform.position.x, pet.transform.position.x, 1);
        Assert.Equal(1, Count("TeleportStart(Clone)"));
        Assert.Equal(1, Count("TeleportEnd(Clone)"));

        // Moved away again at once, the pet must walk instead and is still near -30 after 50
        // frames. A second teleport comes only after 60 more frames.
        pet.transform.position = new Vector3(-30, 0, 0);
        Engine.Step(50);
        Assert.InRange(pet.transform.position.x, -29, -20);
        Engine.Step(60);
        Assert.Equal(2, Count("TeleportStart(Clone)"));
        Assert.Empty(Debug.errors);
    }
}
