/*
 * Plays the game's level through a headless engine and checks each behaviour by positions,
 * velocities, shown text and static fields of the scripts. The constructor points
 * Application.persistentDataPath at a new temporary folder, builds the level and plays one frame,
 * and Dispose deletes that folder with any save file in it. Tests drive frames either with
 * Level.Play, given a frame count and the keys to hold, or with StepUntil, which calls Engine.Step
 * until a condition holds. You, Body and Shown look their objects up by name each time they are
 * read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each job played through the example's level, which every test builds afresh. The scripts keep
/// static state, so the tests of this one class run one after another.
/// </summary>
public class JobTests : IDisposable
{
    /// <summary>
    /// A new, empty folder for each instance keeps one test's save file out of the next.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public JobTests()
    {
        // Set first, so that every save and load during the test uses the temporary folder.
        Application.persistentDataPath = folder;
        Level.Build();
        // One frame with no keys, so each test begins from a stepped level rather than a freshly
        // built one.
        Level.Play(1);
    }

    public void Dispose()
    {
        // Recursive, since the folder may hold the save file written by F1 or the save point.
        Directory.Delete(folder, true);
    }

    private static Transform You => GameObject.Find("Player").transform;
    private static Rigidbody2D Body => GameObject.Find("Player").GetComponent<Rigidbody2D>();
    private static string Shown(string path) => GameObject.Find(path).GetComponent<Text>().text;

    /// <summary>
    /// Puts the player at a place, at rest.
    /// </summary>
    private static void Put(float x, float y)
    {
        You.position = new Vector3(x, y, 0);
        // Zeroing the velocity keeps any fall or run speed from carrying the player off the new
        // place on the next step.
        Body.velocity = Vector2.zero;
    }

    /// <summary>
    /// Steps frames, with the keys last held, until done; returns how many it took.
    /// </summary>
    private static int StepUntil(Func<bool> done, int most = 600)
    {
        // Counts from 1, so the result includes the step that made the condition true; the death
        // test multiplies it by Time.deltaTime to get seconds.
        for (int frames = 1; frames <= most; frames++)
        {
            Engine.Step();
            // Checked only after a step, so a condition already true on entry still costs one
            // frame.
            if (done())
            {
                return frames;
            }
        }
        // Reaching the limit fails the test instead of looping forever.
        throw new TimeoutException("not within " + most + " frames");
    }

    private static float Highest(int frames, params KeyCode[] keys)
    {
        // Starts from the current height, so a player who only falls gets back the height they
        // began at.
        float highest = You.position.y;
        for (int i = 0; i < frames; i++)
        {
            // One frame per call, so a peak reached between the frames of a longer Play is not
            // missed.
            Level.Play(1, keys);
            highest = Math.Max(highest, You.position.y);
        }
        return highest;
    }

    [Fact]
    public void ArrowsRunZJumpsAndJumpsAgainOnceInTheAirCDashes()
    {
        // Ten frames each way must take the player about one unit right and back, with a small
        // allowance.
        Level.Play(10, KeyCode.RightArrow);
        Assert.InRange(You.position.x, 1, 1.2f);
        Level.Play(10, KeyCode.LeftArrow);
        Assert.InRange(You.position.x, 0, 0.2f);

        // Z held for three frames then let go cuts the jump short; Z held throughout must peak
        // between 3 and 3.3, more than 1.5 above the short jump.
        Level.Play(3, KeyCode.Z);
        float cut = Highest(60);
        float full = Highest(60, KeyCode.Z);
        Assert.InRange(full, 3, 3.3f);
        Assert.True(cut < full - 1.5f);

        // A frame with no keys makes the next Z a fresh press; the second press in the air must
        // add over 5 to the upward speed, and a third press must not raise it at all.
        Level.Play(1);
        Level.Play(5, KeyCode.Z);
        Level.Play(2);
        float rising = Body.velocity.y;
        Level.Play(2, KeyCode.Z);
        Assert.True(Body.velocity.y > rising + 5);
        Level.Play(2);
        rising = Body.velocity.y;
        Level.Play(2, KeyCode.Z);
        Assert.True(Body.velocity.y < rising);

        // A double jump pressed before a frame with no physics step is kept for the next step.
        Level.Play(60);
        Level.Play(5, KeyCode.Z);
        Level.Play(2);
        rising = Body.velocity.y;
        Level.Play(1, KeyCode.Z);
        Engine.Step(false);
        Level.Play(1);
        Assert.True(Body.velocity.y > rising + 5);

        // After landing, one C leaves one unit of energy and, within fifteen frames, moves the
        // player 3 to 3.6 units left, the way they last ran.
        Level.Play(60);
        float x = You.position.x;
        Level.Play(1, KeyCode.C);
        Assert.Equal(1, CharacterEnergy.EnergyLeft());
        Level.Play(15);
        Assert.InRange(x - You.position.x, 3, 3.6f);
    }

    [Fact]
    public void EnergyShowsWhatIsLeftRefillsOnGroundAndFromPacksAndExpands()
    {
        // High in the air, so the dash is spent without landing: one unit of two shows as half a
        // bar and the text 1.
        Put(0, 10);
        Level.Play(1, KeyCode.C);
        Assert.Equal(0.5f, GameObject.Find("Canvas/EnergyBar").GetComponent<Slider>().value);
        Assert.Equal("1", Shown("Canvas/Energy"));
        // Eighty frames bring the player to the ground, where the energy refills to full.
        Level.Play(80);
        Assert.Equal(1, GameObject.Find("Canvas/EnergyBar").GetComponent<Slider>().value);
        Assert.Equal("2", Shown("Canvas/Energy"));

        // Z at y 8 is a jump in the air and C spends energy; touching the pack at (10, 2.6) then
        // removes it, brings the energy back to 2 and clears the double-jump flag.
        Put(10, 8);
        Level.Play(1, KeyCode.Z);
        Level.Play(1);
        Level.Play(1, KeyCode.C);
        Assert.True(Player.doubleJumping);
        Put(10, 2.6f);
        Level.Play(2);
        Assert.Null(GameObject.Find("EnergyPacks/EnergyPack0"));
        Assert.Equal(2, CharacterEnergy.EnergyLeft());
        Assert.False(Player.doubleJumping);

        // The pickup here raises the maximum energy from 2 to 3.
        Put(12.5f, 0.75f);
        Level.Play(2);
        Assert.Equal(3, CharacterEnergy.MaxEnergy);
        Assert.Equal("3", Shown("Canvas/Energy"));
    }

    [Fact]
    public void ACoinIsCountedOnceAndGoes()
    {
        Level.Play(30, KeyCode.RightArrow);
        Assert.Equal(1, Player.coins);
        Assert.Null(GameObject.Find("Coin1"));
        Assert.Equal("Coins:    1", Shown("Canvas/Coin"));
    }

    [Fact]
    public void F1SavesF2LoadsAndUpOnTheSavePointSavesAboveForACoin()
    {
        Level.Play(20, KeyCode.RightArrow);
        Level.Play(1, KeyCode.F1);
        Vector3 saved = You.position;
        // The save keeps the position as a float array of x, y and z.
        Assert.Equal(new[] { saved.x, saved.y, saved.z }, SaveSystem.LoadPlayer().position);
        Level.Play(20, KeyCode.RightArrow);
        Level.Play(1, KeyCode.F2);
        Assert.Equal(saved, You.position);

        // Forty more frames of running pass the coin and reach the save point; Up there must save
        // a place 1.8 above the player, checked to three decimals, with the count still 1.
        Level.Play(40, KeyCode.RightArrow);
        Level.Play(1, KeyCode.UpArrow);
        Level.Play(1);
        Assert.Equal(1, Player.coins);
        Assert.Equal(You.position.y + 1.8f, SaveSystem.LoadPlayer().position[1], 3);
    }

    [Fact]
    public void AfterADeathThePlayerIsHeldThenBackAtTheSaveWithThePackRestored()
    {
        Put(10, 2.6f);
        Level.Play(2);
        Assert.Null(GameObject.Find("EnergyPacks/EnergyPack0"));
        Put(5, 0.75f);
        Level.Play(5);
        Vector3 there = You.position;
        Player.Dead();
        // Ends at the first frame where the player is free or has moved, so held counts the frames
        // of the hold, which times Time.deltaTime must come to 2 to 2.1 seconds.
        int held = StepUntil(() => !Player.DeadStop || !You.position.Equals(there));
        Assert.InRange(held * Time.deltaTime, 2, 2.1f);
        // The save file still holds the start (0, 0.75), and the pack taken before the death is
        // back in place.
        Assert.Equal(new Vector3(0, 0.75f, 0), You.position);
        Assert.Equal(new Vector3(10, 2.6f, 0), GameObject.Find("EnergyPacks/EnergyPack0").transform.position);
    }

    [Fact]
    public void SpikesKill()
    {
        Put(46, 0.75f);
        Level.Play(20, KeyCode.RightArrow);
        Assert.True(Player.DeadStop);
    }

    [Fact]
    public void TheTurretTurnsToThePlayerAndItsBulletsGoWhenTheyHit()
    {
        Put(52, 0.75f);
        Level.Play(1);
        // The player sits 3 left and 2.25 below the turret, so atan2 gives about -143.1 degrees;
        // less 90, the turret's up axis points at the player, and only z and w are compared, to
        // two decimals.
        Quaternion toPlayer = Quaternion.AngleAxis(Mathf.Atan2(-2.25f, -3) * Mathf.Rad2Deg - 90, Vector3.forward);
        Assert.Equal(toPlayer.z, GameObject.Find("Turret").transform.rotation.z, 2);
        Assert.Equal(toPlayer.w, GameObject.Find("Turret").transform.rotation.w, 2);

        // The bullet already fired flies at the old place; moved to x 30, the player must live
        // until it is gone.
        GameObject miss = GameObject.Find("Bullet(Clone)");
        Put(30, 0.75f);
        StepUntil(() => !miss, 60);
        Assert.False(Player.DeadStop);

        // Hit in the air, so that the bullet is gone before it could fall to the floor.
        StepUntil(() => Time.time > 1);
        Put(52, 4);
        StepUntil(() => Player.DeadStop, 30);
        // The bullet nearest the player at the death is taken to be the one that hit, and it must
        // be gone six frames later.
        GameObject hit = UnityEngine.Object.FindObjectsOfType<BulletCollision>().Select(b => b.gameObject)
            .OrderBy(b => Vector2.Distance(b.transform.position, You.position)).First();
        Level.Play(6);
        Assert.False(hit);
    }

    [Fact]
    public void TheCannonFiresEveryOneAndAHalfSeconds()
    {
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<float> shots = new List<float>();
        for (int i = 0; i < 250; i++)
        {
            Level.Play(1);
            // seen.Add is false for a bullet already recorded, so each shot's time is taken at the
            // frame it is first seen.
            shots.AddRange(UnityEngine.Object.FindObjectsOfType<BulletCollision>().Where(b => seen.Add(b.gameObject)).Select(b => Time.time));
        }
        // Three shots in 250 frames, each pair about 1.5 seconds apart, with a small allowance for
        // frame timing.
        Assert.Equal(3, shots.Count);
        Assert.InRange(shots[1] - shots[0], 1.49f, 1.53f);
        Assert.InRange(shots[2] - shots[1], 1.49f, 1.53f);
    }

    [Fact]
    public void TheLaserComesAndGoesThroughTheNoRayObjectAndKills()
    {
        LineRenderer beam = GameObject.Find("Laser").GetComponent<LineRenderer>();
        // The beam is on after 1.1 seconds, off by 2.6 and on again by 3.6; its far end lies at
        // (66, 0, 0) while nothing is in its path.
        StepUntil(() => Time.time > 1.1f);
        Assert.True(beam.enabled);
        Assert.Equal(new Vector3(66, 0, 0), beam.GetPosition(1));
        StepUntil(() => Time.time > 2.6f);
        Assert.False(beam.enabled);
        StepUntil(() => Time.time > 3.6f);
        Assert.True(beam.enabled);

        // With the player at x 66, the beam kills within two frames and its far end rises to about
        // y 1.5.
        Put(66, 0.75f);
        Level.Play(2);
        Assert.True(Player.DeadStop);
        Assert.Equal(1.5f, beam.GetPosition(1).y, 1);
    }

    [Fact]
    public void TheFallingBlockFallsOnThePlayerKillsAndIsBackAfterTheDeath()
    {
        Transform block = GameObject.Find("FallenBlock").transform;
        // A second block away from the player must stay at (36, 4.5), while the block near the
        // player falls.
        Transform other = UnityEngine.Object.Instantiate(block, new Vector3(36, 4.5f, 0), Quaternion.identity);
        Put(38, 0.75f);
        StepUntil(() => Player.DeadStop, 60);
        Assert.True(block.position.y < 4);
        Assert.True(FallenBlock.killPlayer);
        // The flag clears once the death is over; after one more frame the block must be back at
        // (38, 4.5) and Static.
        StepUntil(() => !FallenBlock.killPlayer, 150);
        Level.Play(1);
        Assert.Equal(new Vector3(38, 4.5f, 0), block.position);
        Assert.Equal(RigidbodyType2D.Static, block.GetComponent<Rigidbody2D>().bodyType);
        Assert.Equal(new Vector3(36, 4.5f, 0), other.position);
    }

    [Fact]
    public void TheBreakableBlockFallsVanishesOnTheFallEndAndComesBackAfterFiveSeconds()
    {
        GameObject block = GameObject.Find("BreakBlock");
        // Standing at x 41.3 sets off the block at (43, 4.5) without killing the player, who is
        // then moved away for the five-second wait.
        Put(41.3f, 0.75f);
        StepUntil(() => !block.activeSelf, 100);
        Assert.False(Player.DeadStop);
        Put(30, 0.75f);
        float gone = Time.time;
        StepUntil(() => block.activeSelf, 300);
        Assert.InRange(Time.time - gone, 4.9f, 5.1f);
        Assert.Equal(new Vector3(43, 4.5f, 0), block.transform.position);
    }

    [Fact]
    public void TheSawSwingsAboutItsMidpointKillsAndIsBackAtItsStartAfterTheDeath()
    {
        Transform saw = GameObject.Find("Saws/Saw").transform;
        float least = saw.position.x;
        float most = least;
        // Two hundred frames must cover a full swing, so the extremes give a midpoint of 74 and a
        // span over 3.5.
        for (int i = 0; i < 200; i++)
        {
            Level.Play(1);
            least = Math.Min(least, saw.position.x);
            most = Math.Max(most, saw.position.x);
        }
        Assert.Equal(74, (least + most) / 2, 0.1f);
        Assert.True(most - least > 3.5f);

        Put(74.5f, 0.75f);
        StepUntil(() => Player.DeadStop, 200);
        StepUntil(() => !Player.DeadStop);
        // The start, x 72, lies left of the midpoint 74.
        Assert.Equal(new Vector3(72, 0.75f, 0), saw.position);
    }

    [Fact]
    public void TheSpearMovesTurnsAtItsStopsAndIsBackAtItsStartAfterADeath()
    {
        Spear spear = GameObject.Find("Spear").GetComponent<Spear>();
        // The sign of speed.y marks each turn: negative once the top is reached, positive again at
        // the bottom.
        StepUntil(() => spear.speed.y < 0, 200);
        Assert.InRange(spear.transform.position.y, 1.6f, 1.8f);
        float turned = Time.time;
        float top = spear.transform.position.y;
        // The spear rests at the top for 1 to 1.05 seconds before it moves down.
        StepUntil(() => spear.transform.position.y < top, 100);
        Assert.InRange(Time.time - turned, 1, 1.05f);
        StepUntil(() => spear.speed.y > 0, 200);
        Assert.InRange(spear.transform.position.y, -3.4f, -3.2f);

        Player.Dead();
        // The reset flag rising and then falling brackets the return to the start (80, -2).
        StepUntil(() => spear.reset);
        StepUntil(() => !spear.reset);
        Assert.Equal(new Vector3(80, -2, 0), spear.transform.position);
    }

    [Fact]
    public void TheCrumblingPlatformGoesDelayTimeAfterTheLanding()
    {
        // The platform must be destroyed 1 to 1.1 seconds after the player lands on it.
        Put(28.5f, 2.8f);
        Level.Play(1);
        float landed = Time.time;
        StepUntil(() => GameObject.Find("CrumblingPlatform") == null, 100);
        Assert.InRange(Time.time - landed, 1, 1.1f);
    }

    [Fact]
    public void TheElevatorCarriesThePlayerFromFromToToAndGoesBack()
    {
        Transform lift = GameObject.Find("Elevator").transform;
        Level.Play(80);
        Put(33, 0.75f);
        // At the top the player stands one unit above the lift's position; back at the bottom, on
        // the floor at 0.75.
        StepUntil(() => lift.position.y > 3.9f, 150);
        Assert.Equal(lift.position.y + 1, You.position.y, 1);
        StepUntil(() => lift.position.y < -0.2f, 300);
        Assert.Equal(0.75f, You.position.y, 1);
    }

    [Fact]
    public void TheJumpPadBouncesAtSixtyPercentAndAtFullForceWithZHeld()
    {
        float Bounce(params KeyCode[] keys)
        {
            float falling = 0;
            Input.SetKeys(keys);
            // The non-short-circuit & always runs the assignment, so the left side sees the last
            // frame's speed and the right side this frame's; the wait ends at the first frame that
            // turns a fall into a rise, and that speed is returned.
            StepUntil(() => falling < 0 & (falling = Body.velocity.y) > 0, 100);
            return falling;
        }

        bool JumpsAgainPastTheTop()
        {
            Input.SetKeys();
            StepUntil(() => Body.velocity.y < 0, 100);
            Level.Play(1, KeyCode.Z);
            Level.Play(1);
            return Body.velocity.y > 0;
        }

        Put(15.5f, 2);
        // The plain bounce is 9, sixty percent of the 15 given with Z held.
        Assert.Equal(9, Bounce(), 3);
        // After the plain bounce a jump in the air is still allowed; after the bounce with Z it is
        // not.
        Assert.True(JumpsAgainPastTheTop());
        Put(15.5f, 3);
        Assert.Equal(15, Bounce(KeyCode.Z), 3);
        Assert.False(JumpsAgainPastTheTop());
    }

    [Fact]
    public void UpOnTheDoorSwitchOpensTheDoorAndThePlayerWalksThrough()
    {
        // With the door shut, the player is stopped short of x 20.4.
        Put(19, 0.75f);
        Level.Play(40, KeyCode.RightArrow);
        Assert.True(You.position.x < 20.4f);
        // Up pressed in a frame with no physics step.
        Put(19, 0.75f);
        Input.SetKeys(KeyCode.UpArrow);
        Engine.Step(false);
        Level.Play(40, KeyCode.RightArrow);
        Assert.True(You.position.x > 22);
    }

    [Fact]
    public void TheDropButtonDropsTheItemWhichStopsWhereItLands()
    {
        Transform item = GameObject.Find("DropItem").transform;
        Put(23, 0.75f);
        Level.Play(20, KeyCode.RightArrow);
        // The null-conditional call allows for an item with no Rigidbody2D; the wait ends when the
        // item turns Static.
        StepUntil(() => item.GetComponent<Rigidbody2D>()?.bodyType == RigidbodyType2D.Static, 150);
        // Fifty more frames show that the item stays at (22, 0.5).
        Level.Play(50);
        Assert.Equal(new Vector3(22, 0.5f, 0), item.position);
    }

    [Fact]
    public void AAndDSetTheSpriteSpeed()
    {
        Animator animator = GameObject.Find("Sprite").GetComponent<Animator>();
        Level.Play(1, KeyCode.A);
        Assert.Equal(-5, animator.GetFloat("speed"));
        Level.Play(1, KeyCode.D);
        Assert.Equal(5, animator.GetFloat("speed"));
        Level.Play(1);
        Assert.Equal(0, animator.GetFloat("speed"));
    }

    // The branches that the jobs rest on.

    [Fact]
    public void UpOnTheSavePointWithNoCoinSavesNothing()
    {
        // With no coin taken, the save file still holds the start (0, 0.75, 0) after Up on the
        // save point.
        Put(7, 0.75f);
        Level.Play(1, KeyCode.UpArrow);
        Level.Play(1);
        Assert.Equal(new[] { 0, 0.75f, 0 }, SaveSystem.LoadPlayer().position);
    }

    [Fact]
    public void CWithNoEnergyLeftDoesNotDash()
    {
        // High in the air, so no landing refills the energy: two dashes spend both units, and a
        // third C must leave x unchanged.
        Put(0, 20);
        Level.Play(1, KeyCode.C);
        Level.Play(15);
        Level.Play(1, KeyCode.C);
        Level.Play(15);
        float x = You.position.x;
        Level.Play(1, KeyCode.C);
        Level.Play(5);
        Assert.Equal(0, CharacterEnergy.EnergyLeft());
        Assert.Equal(x, You.position.x);
    }

    [Fact]
    public void LoadPlayerWithNoSaveFileReturnsNull()
    {
        // File.Delete does not throw on a missing file, so this holds whether or not a save was
        // written.
        File.Delete(Path.Combine(folder, "playerData.fun"));
        Assert.Null(SaveSystem.LoadPlayer());
    }
}
