// The host's part, which Unity does in the game: builds the scenes in code (art is missing, so
// sprites and images are blank), feeds the input, runs the frames and prints what the game shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

Scenes.Register();
Engine.Load("Intro");
// Each nonblank input line is one stretch of play, and the state line is printed after it; the
// loop ends when ReadLine returns null at the end of input.
for (string line; (line = Console.ReadLine()) != null;)
{
    // Blank lines are skipped because Play reads words[0], and an empty line splits into no words,
    // which would throw.
    if (line.Trim() == "") continue;
    Scenes.Play(line);
    Console.WriteLine(Scenes.Show());
}

public static class Scenes
{
    /// <summary>
    /// These three fields are set by ZombieMain each time that scene is built; Show and the tests
    /// read them, so they always refer to the latest build.
    /// </summary>
    public static GameManager manager;
    public static UIScript ui;
    public static Camera cam;

    public static void Register()
    {
        // Engine.Load looks a scene up here by name, so Register must run before the first Load or
        // the dictionary lookup throws.
        Engine.scenes["Intro"] = Intro;
        Engine.scenes["ZombieMain"] = ZombieMain;
    }

    public static void Intro()
    {
        // The Intro scene is a video player with a 3 second clip, plus a LoadLevel script that
        // holds it; the tests expect ZombieMain to be loaded between 2.9 and 3.1 seconds in.
        var video = new GameObject().AddComponent<VideoPlayer>();
        video.clip = new VideoClip { length = 3 };
        video.gameObject.AddComponent<LoadLevel>().player = video;
    }

    public static void ZombieMain()
    {
        cam = new GameObject().AddComponent<Camera>();
        cam.orthographicSize = 20;
        cam.transform.position = new Vector3(0, 30, 0);
        var follow = cam.gameObject.AddComponent<CameraScript>();
        (follow.cam, follow.cameraHeight, follow.speed) = (cam, 30, 2);
        // The arena is a scene trigger sphere of radius 20 at the origin, so Engine sends
        // OnTriggerExit once a 0.5 radius sprite's centre is 20.5 or more from the origin.
        Body(false, "Arena", 20, true).AddComponent<ArenaScript>();
        ui = new GameObject().AddComponent<UIScript>();
        (ui.intro, ui.outro, ui.introDuration) = (new GameObject().AddComponent<Image>(), new GameObject().AddComponent<Image>(), 2);

        // This splatter prefab stays out of the scene and is only reached through
        // PukeScript.contactSprites.
        var splatter = new GameObject(prefab: true) { tag = "Splatter" };
        splatter.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        splatter.AddComponent<Decay>();
        // The puke prefab is a solid sphere of radius 0.05 with a Rigidbody, so Engine's physics
        // makes it fall and sends OnCollisionEnter when it reaches y = 0.
        var puke = Body(true, "Puke", 0.05f, false);
        var pukeScript = puke.AddComponent<PukeScript>();
        (pukeScript.contactSprites, pukeScript.dmg) = (new[] { splatter }, 1);
        puke.AddComponent<Rigidbody>();
        var human = Sprite("Human");
        var humanScript = human.AddComponent<Human>();
        (humanScript.health, humanScript.speed, humanScript.index) = (3, 1.5f, 1);

        manager = new GameObject().AddComponent<GameManager>();
        manager.zombies = new[] { Zombie(puke, 30), Zombie(puke, 20) };
        manager.humanGO = human;
        // These four spawn points are scene objects with no parent, at (8, 1, 8), (-8, 1, 8), (8,
        // 1, -8) and (-8, 1, -8).
        manager.spawnPoints = new[] { (8, 8), (-8, 8), (8, -8), (-8, -8) }.Select(p => Child(null, p.Item1, 1, p.Item2).transform).ToArray();
        (manager.maxHumans, manager.maxAmount) = (3, 10);
        manager.amountLabel = new GameObject().AddComponent<Text>();
    }

    static GameObject Zombie(GameObject puke, float health)
    {
        var zombie = Sprite("Player");
        var script = zombie.AddComponent<ZombieScript>();
        (script.maxHealth, script.health, script.speed, script.decayRatePerS) = (health, health, 5, 1);
        // The shadow, head and arrow are prefab children, so Instantiate copies them with the
        // zombie and points the copied fields at the copies.
        script.healthShadow = Child(zombie, 0, -0.5f, 0);
        script.healthShadow.AddComponent<MeshRenderer>();
        zombie.AddComponent<ZombieAnim>();
        var mouth = zombie.AddComponent<ZombiePuke>();
        (mouth.head, mouth.pivotedArrow, mouth.pukeGO, mouth.pukeForce) = (Child(zombie, 0, 0.5f, 0), Child(zombie, 0, 0, 0), puke, 6);
        zombie.AddComponent<Rigidbody>();
        return zombie;
    }

    static GameObject Body(bool prefab, string tag, float radius, bool trigger)
    {
        var made = new GameObject(prefab) { tag = tag };
        var collider = made.AddComponent<Collider>();
        (collider.radius, collider.isTrigger) = (radius, trigger);
        return made;
    }

    // A sprite prefab, turned flat to the camera above.
    static GameObject Sprite(string tag)
    {
        var sprite = Body(true, tag, 0.5f, true);
        sprite.transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
        sprite.AddComponent<KeepSpriteStraight>();
        sprite.AddComponent<Animator>();
        sprite.AddComponent<SpriteRenderer>();
        return sprite;
    }

    // A part of the prefab at that offset or, with no prefab, a point in the scene.
    static GameObject Child(GameObject prefab, float x, float y, float z)
    {
        // A child of a prefab is itself a prefab, so it is kept out of Engine.objects. Its
        // position is set before SetParent, which keeps the world position; on a fresh prefab at
        // the origin, the given offset becomes the local offset.
        var child = new GameObject(prefab != null);
        child.transform.position = new Vector3(x, y, z);
        if (prefab != null) child.transform.SetParent(prefab.transform);
        return child;
    }

    // One stretch of play: the seconds, then the axes (Name=value) and keys held meanwhile.
    public static void Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Input is cleared for each line, so keys are held only within that line. Input.last is
        // not cleared, so a key held on one line reads as released on the first frame of the next
        // line.
        Input.axes.Clear();
        Input.keys.Clear();
        foreach (var word in words.Skip(1))
            if (word.Split('=') is [var axis, var value]) Input.axes[axis] = float.Parse(value, CultureInfo.InvariantCulture);
            else Input.keys.Add(Enum.Parse<KeyCode>(word));
        // Time runs in fixed 1/60 s frames, with the count rounded: "0.02" gives 1.2, which is 1
        // frame, and "2.9" gives 174 frames.
        for (int i = (int)Math.Round(float.Parse(words[0], CultureInfo.InvariantCulture) * 60); i > 0; i--) Engine.Frame(1f / 60);
    }

    public static string Show()
    {
        var shown = $"t={Time.time:0.00} scene={Engine.scene}";
        // The manager, UI and camera only exist in ZombieMain, so the other scenes show only the
        // time and the scene name.
        if (Engine.scene != "ZombieMain") return shown;
        var zombies = string.Join(" ", GameObject.FindGameObjectsWithTag("Player").Select(z => z.transform.position));
        return $"{shown} count={manager.amountLabel.text} humans={GameManager.humans.Count} zombies=[{zombies}]"
            + $" intro={ui.intro.gameObject.activeSelf} outro={ui.outro.gameObject.activeSelf}"
            + $" camera={cam.transform.position} size={cam.orthographicSize:0.0} gameOver={GameManager.gameOver}";
    }
}
