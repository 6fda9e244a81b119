/*
 * These tests drive the example's scenes through Scenes.Play and check the game's state through
 * GameManager's static lists and the objects that Scenes built. Each test calls Start, and
 * Engine.Load marks every earlier object dead. Time.time is never reset, so the timing checks
 * compare durations rather than absolute times. Convert, Lose and PlayUntil advance play one frame
 * per step until a condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The game played through the example's scenes.
public class GameTests
{
    static void Start(string scene = "ZombieMain")
    {
        Scenes.Register();
        Engine.Load(scene);
    }

    static void Play(string line) => Scenes.Play(line);

    static void PlayUntil(Func<bool> done, string held)
    {
        // Each "0.02" step rounds to exactly one frame, so this runs at most 900 frames (15
        // seconds of game time). It returns without failing if done never becomes true.
        for (int i = 0; i < 900 && !done(); i++) Play("0.02 " + held);
    }

    /// <summary>
    /// Holding right eventually takes every zombie out of the radius 20 arena, which empties
    /// zombieList.
    /// </summary>
    static void Lose() => PlayUntil(() => GameManager.zombieList.Count == 0, "Horizontal=1");
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);
    /// <summary>
    /// Reading a parameter that the game never set throws KeyNotFoundException.
    /// </summary>
    static object Parameter(GameObject o, string name) => o.GetComponent<Animator>().parameters[name];
    static ZombieScript Zombie(int i) => GameManager.zombieList[i].GetComponent<ZombieScript>();

    // Puts a human at the first zombie's head and pukes on it until it is converted.
    static Vector3 Convert()
    {
        var human = GameManager.humans[0];
        human.transform.position = GameManager.zombieList[0].GetComponent<ZombiePuke>().head.transform.position;
        // human == null becomes true once the object is destroyed, because a dead Object compares
        // equal to null.
        PlayUntil(() => human == null, "Space");
        // A destroyed object is only marked dead, so its last position can still be read here.
        return human.transform.position;
    }

    [Fact]
    public void IntroVideoPlaysThenZombieMainLoads()
    {
        Start("Intro");
        // 2.9 s is 174 frames and 0.2 s is 12 more, which brackets the 3 second clip; the scene
        // swap itself happens at the end of a frame.
        Play("2.9");
        Assert.Equal("Intro", Engine.scene);
        Play("0.2");
        Assert.Equal("ZombieMain", Engine.scene);
    }

    [Fact]
    public void IntroImageHidesAfterIntroDurationAndOutroShowsAtGameOver()
    {
        Start();
        // 1.9 s and then 0.2 s more bracket the introDuration of 2 set by ZombieMain.
        Play("1.9");
        Assert.True(Scenes.ui.intro.gameObject.activeSelf);
        Play("0.2");
        Assert.False(Scenes.ui.intro.gameObject.activeSelf);
        Assert.False(Scenes.ui.outro.gameObject.activeSelf);
        Lose();
        Play("0.1");
        Assert.True(Scenes.ui.outro.gameObject.activeSelf);
    }

    [Fact]
    public void GameStartsWithTwoZombiesCounted()
    {
        Start();
        Play("0.1");
        Assert.Equal(2, Tagged("Player").Length);
        Assert.Equal("2", Scenes.manager.amountLabel.text);
    }

    [Fact]
    public void AWaveOfHumansSpawnsAtSpawnPointsAndWalksToLivingZombies()
    {
        Start();
        // A single frame is enough for a full wave of maxHumans (3) to appear.
        Play("0.02");
        var humans = GameManager.humans.ToList();
        Assert.Equal(Scenes.manager.maxHumans, humans.Count);
        Assert.All(humans, h => Assert.Contains(h.transform.position, Scenes.manager.spawnPoints.Select(p => p.position)));
        Assert.All(humans, h => Assert.Contains(h.target, GameManager.zombieList));
        var away = (humans[0].target.transform.position - humans[0].transform.position).magnitude;
        Play("1");
        // 1 s is 60 frames at speed 1.5, so with no input held the gap to the target shrinks by
        // 1.5; the unchanged list shows that no new wave arrived.
        Assert.Equal(away - humans[0].speed, (humans[0].target.transform.position - humans[0].transform.position).magnitude, 3);
        Assert.Equal(humans, GameManager.humans);
    }

    [Fact]
    public void InputMovesEveryZombieAtItsOwnSpeedAndAStunnedOneStops()
    {
        Start();
        // With a speed of 5, x should be near 5 after 1 s. The check z = -x/2 confirms the (1,
        // -0.5) direction was kept.
        Play("1 Horizontal=1 Vertical=-0.5");
        foreach (var zombie in GameManager.zombieList)
        {
            var at = zombie.transform.position;
            Assert.InRange(at.x / zombie.GetComponent<ZombieScript>().speed, 0.799f, 1.201f);
            Assert.Equal(-at.x / 2, at.z, 3);
        }
        Zombie(0).stunned = true;
        var stoppedAt = Zombie(0).transform.position;
        Play("0.5 Horizontal=1");
        Assert.Equal(stoppedAt, Zombie(0).transform.position);
    }

    [Fact]
    public void SpritesStayFlatFlipWithMotionAndTheAnimatorFollows()
    {
        Start();
        var zombie = GameManager.zombieList[0];
        // The rotation is reset so the test can show that the sprite is turned back flat to
        // Euler(90, 0, 0).
        zombie.transform.rotation = Quaternion.identity;
        Play("0.5 Horizontal=-1 Vertical=1");
        Assert.Equal(Quaternion.Euler(new Vector3(90, 0, 0)), zombie.transform.rotation);
        Assert.True(zombie.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new object[] { 1, true, true, 0.5f }, new[] { "VerticalSpeed", "Left", "Up", "speed" }.Select(p => Parameter(zombie, p)));
        Play("0.5 Horizontal=1 Vertical=-1");
        Assert.False(zombie.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new object[] { -1, true, true, false }, new[] { "VerticalSpeed", "Right", "Down", "Up" }.Select(p => Parameter(zombie, p)));
    }

    [Fact]
    public void HoldingSpaceThrowsAimedPukeFromEachHeadAndTheArrowFollows()
    {
        Start();
        // With HorizontalPuke=1, every puke must start at or right of x = 0, and the arrow's up
        // axis must point along +x; VerticalPuke=-1 then turns it toward -z.
        Play("0.5 Space HorizontalPuke=1");
        var puke = Tagged("Puke");
        var mouth = GameManager.zombieList[0].GetComponent<ZombiePuke>();
        Assert.Contains(mouth.head.transform.position, puke.Select(p => p.transform.position));
        Assert.All(puke, p => Assert.True(p.transform.position.x >= 0));
        Assert.Equal(1, mouth.pivotedArrow.transform.up.x, 3);
        Play("0.1 VerticalPuke=-1");
        Assert.Equal(-1, mouth.pivotedArrow.transform.up.z, 3);
    }

    [Fact]
    public void PukeConvertsAHumanIntoAZombieOfItsIndexOnlyUnderMaxAmount()
    {
        Start();
        Play("0.02");
        // The first conversion adds a third zombie where the human stood, with max health 20.
        var stood = Convert();
        Assert.Equal(3, GameManager.zombieList.Count);
        Assert.Equal(2, GameManager.humans.Count);
        Assert.True((stood - Zombie(2).transform.position).magnitude < 0.1f);
        Assert.Equal(20, Zombie(2).maxHealth);

        // maxAmount now equals the zombie count of 3, so the second conversion removes the human
        // but adds no zombie.
        Scenes.manager.maxAmount = 3;
        Convert();
        Play("0.1");
        Assert.Single(GameManager.humans);
        Assert.Equal(3, GameManager.zombieList.Count);
    }

    [Fact]
    public void PukeOnTheGroundLeavesASplatterAndGoesHalfASecondLater()
    {
        Start();
        Play("0.02");
        // Raising zombie 1 to y = 1 lets its puke fall and land on the ground.
        Zombie(1).transform.position = new Vector3(5, 1, 0);
        Play("0.02 Space");
        var puke = Tagged("Puke");
        PlayUntil(() => Tagged("Splatter").Length > 0, "");
        var landed = puke.Where(p => p.transform.position.y == 0).ToList();
        // The splatter appears 0.5 above a landed puke.
        Assert.Contains(Tagged("Splatter")[0].transform.position, landed.Select(p => p.transform.position + new Vector3(0, 0.5f, 0)));
        // The puke is still present after 0.45 s and gone by 0.55 s, which brackets the half
        // second.
        Play("0.45");
        Assert.All(landed, p => Assert.True(p != null));
        Play("0.1");
        Assert.All(landed, p => Assert.True(p == null));
    }

    [Fact]
    public void DecayRemovesItsObjectAfterTenToFifteenSeconds()
    {
        Start();
        var splatter = new GameObject();
        splatter.AddComponent<Decay>();
        Play("9.9");
        Assert.True(splatter != null);
        Play("5.2");
        Assert.True(splatter == null);
    }

    [Fact]
    public void AZombieRotsShowsItOnItsShadowAndDiesAtZero()
    {
        Start();
        Play("1");
        var zombie = Zombie(0);
        // After 1 s with decayRatePerS of 1, health is 29 of 30, and _RemainingTime is 1 - 29/30.
        Assert.Equal(zombie.maxHealth - zombie.decayRatePerS, zombie.health, 2);
        Assert.Equal(1 - zombie.health / zombie.maxHealth, zombie.healthShadow.GetComponent<MeshRenderer>().material.floats["_RemainingTime"], 4);
        zombie.health = 0.5f;
        // Dropping health to 0.5 makes the zombie die within 0.6 s: the Death trigger is set, the
        // count falls to "1", and the object stays until a later removal.
        Play("0.6");
        Assert.Equal(true, Parameter(zombie.gameObject, "Death"));
        Assert.Equal("1", Scenes.manager.amountLabel.text);
        Assert.True(zombie != null);
        Play("1");
        Assert.True(zombie == null);
    }

    [Fact]
    public void AZombieLeavingTheArenaIsStunnedElectrocutedAndRemoved()
    {
        Start();
        var zombie = Zombie(0);
        PlayUntil(() => !GameManager.zombieList.Contains(zombie.gameObject), "Horizontal=1");
        Assert.True(zombie.stunned);
        Assert.Equal(true, Parameter(zombie.gameObject, "Electrocute"));
        // The electrocuted zombie is removed between 0.9 and 1.1 s after it leaves zombieList.
        Play("0.9");
        Assert.True(zombie != null);
        Play("0.2");
        Assert.True(zombie == null);
    }

    [Fact]
    public void TheCameraFramesTheHordeAndSnapsBackWhenNoneIsLeft()
    {
        Start();
        var start = Scenes.cam.transform.position;
        Zombie(0).transform.position = new Vector3(0, 1, -14);
        Zombie(1).transform.position = new Vector3(16, 1, 12);
        Play("4");
        var at = Scenes.cam.transform.position;
        // The zombies at z = -14 and 12 and x = 0 and 16 give the centre (8, -1). After 4 s the
        // camera sits there at height 30 with a size of 21.
        Assert.Equal((8f, 30f, -1f, 21f), (MathF.Round(at.x), MathF.Round(at.y), MathF.Round(at.z), MathF.Round(Scenes.cam.orthographicSize)));
        Zombie(0).health = Zombie(1).health = 0;
        Play("1.1");
        Assert.Equal(start, Scenes.cam.transform.position);
    }

    [Fact]
    public void WithNoZombieLeftTheGameIsOverAndLettingGoOfRRestartsIt()
    {
        Start();
        var first = Scenes.manager;
        // Pressing and releasing R while zombies are alive must not restart, so the manager stays
        // the same object.
        Play("0.1 R");
        Play("0.1");
        Assert.Same(first, Scenes.manager);
        Play("1 Horizontal=1");
        Convert();
        Lose();
        // R held at game over does not restart yet; only releasing it on the next line reloads the
        // scene with a new manager, two zombies at (0, 1, 0) with max health 30, and the outro
        // hidden.
        Play("0.1 R");
        Assert.True(GameManager.gameOver);
        Play("0.1");
        Assert.NotSame(first, Scenes.manager);
        Assert.False(GameManager.gameOver);
        Assert.Equal("2", Scenes.manager.amountLabel.text);
        Assert.False(Scenes.ui.outro.gameObject.activeSelf);
        Assert.All(GameManager.zombieList, z => Assert.Equal((new Vector3(0, 1, 0), 30f), (z.transform.position, z.GetComponent<ZombieScript>().maxHealth)));
    }
}
