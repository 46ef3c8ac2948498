using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: builds the room from the game's scripts with the values its scene would
/// give them, holds the keys and steps the stand-in engine's loop.
/// </summary>
public class Room
{
    /// <summary>
    /// Shared floor height for the player and every trigger; all their boxes are 4 high, so at
    /// equal y they overlap vertically (|dy| &lt; 4) and only the x distance decides contact.
    /// </summary>
    public const float FloorY = -88f;
    public GameObject Camera, Player, playerSprite, BackGroundControl, Button, blackScreen, Lamplight, dungeonLight, DungeonPl;
    public GameObject noonSets, duskSets, nightSets, midnightSets;
    public GameController GC;
    public ClipController Music;
    public LTSCTR Ground;
    public Image FadeImage;
    public SpriteRenderer ClockSprite;
    public Text TextBar, BranchTextBar;
    public AudioSource doorturn, Ascent, turningSE;
    public talk_Start Opening;
    public talk_base Shelf;
    public talk_Study Study;
    public talk_toilet Toilet;
    public talk_bed Bed;
    /// <summary>
    /// One renderer per trigger, in the order built: Window, Bookshelf, Desk, Toilet, Bed. Status
    /// lists those whose material alpha is above 1, which the tests see as 1.25 while the player
    /// stands by the thing.
    /// </summary>
    public readonly List<SpriteRenderer> Highlights = new List<SpriteRenderer>();

    public Room()
    {
        // Must come first: it empties the static scene, timers, contacts, held keys and clock left
        // by any earlier Room, so the objects created below are the only ones the loop steps.
        Engine.NewScene();
        // The tag lets GameObject.FindGameObjectWithTag("MainCamera") return this object.
        Camera = new GameObject("Main Camera") { tag = "MainCamera" };
        GC = Camera.AddComponent<GameController>();
        // Added before ClipController, so it is the AudioSource that Status reaches through
        // Music.GetComponent, which returns the first match.
        Camera.AddComponent<AudioSource>();
        Music = Camera.AddComponent<ClipController>();
        // Clip order matters: the tests expect index 0 after the opening, 3 in the lamp scene, 2
        // at night and 4 in the dungeon.
        Music.sets = new[] { "morning", "spare", "night", "lamp", "dungeon" }.Select(n => new AudioClip { name = n }).ToArray();

        // The player starts at x = -30, inside the Window trigger's box, which spans -35 < x < -25
        // because |dx| must stay below (2 + 8) / 2 = 5.
        Player = Place(new GameObject("Player"), -30, FloorY);
        // It is the only object given a Rigidbody2D, so Engine.Physics moves only the player and
        // sends trigger messages only with the player's box as the argument.
        Player.AddComponent<Rigidbody2D>();
        Player.AddComponent<BoxCollider2D>().size = new Vector2(2, 4);
        Player.AddComponent<MoveMent>().cmr = Camera;
        // An object of its own with no link to Player; only its active flag is read, by Status and
        // the toilet test.
        playerSprite = new GameObject("playerSprite");

        BackGroundControl = new GameObject("BackGroundControl");
        Ground = BackGroundControl.AddComponent<LTSCTR>();
        Ground.FadeImage = FadeImage = new GameObject("FadeImage").AddComponent<Image>();
        // Alpha 1 makes the overlay fully opaque at the start; the opening test expects it to fall
        // to about 0 within four seconds after the door sound.
        FadeImage.color = new Color(0, 0, 0, 1);
        Ground.fade_time = 0.01f;
        // Only the noon set starts active, which Status prints as set=noon.
        Ground.noonSets = noonSets = new GameObject("noonSets");
        Ground.duskSets = duskSets = Hidden("duskSets");
        Ground.nightSets = nightSets = Hidden("nightSets");
        Ground.midnightSets = midnightSets = Hidden("midnightSets");
        Ground.AM6 = new Sprite { name = "AM6" };
        Ground.AM2 = new Sprite { name = "AM2" };
        Ground.PM5 = new Sprite { name = "PM5" };
        Ground.PM10 = new Sprite { name = "PM10" };
        Ground.ClockSprite = ClockSprite = new GameObject("Clock").AddComponent<SpriteRenderer>();
        // AM6 is the clock that the Set_Ground test pairs with the noon set, so clock and visible
        // set agree from the start.
        ClockSprite.sprite = Ground.AM6;
        Ground.doorturn = doorturn = new GameObject("doorturn").AddComponent<AudioSource>();

        TextBar = Hidden("TextBar").AddComponent<Text>();
        BranchTextBar = Hidden("BranchTextBar").AddComponent<Text>();
        BranchTextBar.text = "z: not now   c: yes";
        // y = -95 is the lower of the two heights the bobbing test sees, -95 and -94.
        Button = Place(Hidden("Button"), 0, -95);
        Button.AddComponent<ButtonMove>();
        blackScreen = Hidden("blackScreen");
        Lamplight = Hidden("Lamplight");
        dungeonLight = Hidden("dungeonLight");
        // The bed test expects the player to end at exactly this point, (0, -7, 0).
        DungeonPl = Place(new GameObject("DungeonPl"), 0, -7);
        Ascent = new GameObject("Ascent").AddComponent<AudioSource>();
        turningSE = new GameObject("turningSE").AddComponent<AudioSource>();

        // With the player's width 2, the trigger widths give these open contact spans on x: Window
        // -35..-25, Bookshelf -18..-12, Desk -3..3, Toilet 17..23, Bed 37..43. The tests reach
        // them by walking right from -30 at 20 units per second.
        Opening = Trigger<talk_Start>("Window", -30, 8);
        Opening.Button = Button;
        Opening.Ascent = Ascent;
        Opening.TextBar = TextBar;
        Opening.Content = new[] { "Morning already...", "Another day in this room." };

        Shelf = Trigger<talk_base>("Bookshelf", -15, 4);
        Shelf.Button = Button;
        Shelf.Ascent = Ascent;
        Shelf.TextBar = TextBar;
        Shelf.Content_1 = new[] { "Old books.", "All read twice." };
        Shelf.Content_2 = new[] { "Too late to read." };
        Shelf.Content_3 = new[] { "Dusty books." };

        Study = Trigger<talk_Study>("Desk", 0, 4);
        Study.BackGroundControl = BackGroundControl;
        Study.turningSE = turningSE;
        Study.Lamplight = Lamplight;
        Study.Button = Button;
        Study.Ascent = Ascent;
        Study.TextBar = TextBar;
        Study.BranchTextBar = BranchTextBar;
        Study.blackScreen = blackScreen;
        Study.Content_1 = new[] { "My study desk.", "Turn on the lamp?" };
        // 1 is the index of the question line in Content_1; the desk test finds the branch bar
        // shown once the second page has been turned to.
        Study.BranchPos = 1;
        Study.Content_2 = new[] { "The lamp is off now." };
        Study.Content_3 = new[] { "A tidy desk." };
        Study.Content_scene = new[] { "I read for hours.", "It got dark." };
        Study.Content_sceneOver = new[] { "Night already.", "Time to wash up." };

        Toilet = Trigger<talk_toilet>("Toilet", 20, 4);
        Toilet.turningSE = turningSE;
        Toilet.Button = Button;
        Toilet.Ascent = Ascent;
        Toilet.TextBar = TextBar;
        Toilet.playerSprite = playerSprite;
        Toilet.Content_1 = new[] { "I don't need to go." };
        Toilet.Content_2 = new[] { "I already went." };
        Toilet.Content_3 = new[] { "A clean toilet." };
        Toilet.Content_scene = new[] { "..." };
        Toilet.Content_sceneOver = new[] { "Done." };

        Bed = Trigger<talk_bed>("Bed", 40, 4);
        Bed.BranchTextBar = BranchTextBar;
        Bed.dungeonLight = dungeonLight;
        Bed.DungeonPl = DungeonPl;
        Bed.LTSCTR = BackGroundControl;
        Bed.Button = Button;
        Bed.Ascent = Ascent;
        Bed.TextBar = TextBar;
        Bed.Content_1 = new[] { "My bed.", "Not sleepy yet." };
        Bed.Content_2 = new[] { "I should wash first." };
        Bed.Content_3 = new[] { "A soft bed." };
        Bed.Content_4 = new[] { "So sleepy.", "Go to sleep?" };
        // The bed test sees no branch bar on the second page of Content_1 but does see it on the
        // second page of Content_4, where the question stands.
        Bed.BranchPos = 1;
    }

    /// <summary>Holds the keys for that many seconds of game time, stepping the loop.</summary>
    public void Play(float seconds, params string[] keys)
    {
        // Every step of this call sees exactly these keys, with duplicates collapsing in the set;
        // they are released afterwards, so keys never carry into the next call.
        Input.held.Clear();
        Input.held.UnionWith(keys);
        // Rounds to whole 0.02 s steps: 0.5 s gives 25 steps, but 0.01 s gives 0.5, which
        // Math.Round sends to the even 0, so nothing runs. Zero or negative seconds also run no
        // step.
        for (var steps = (int)Math.Round(seconds / Engine.step); steps > 0; steps--) Engine.Step();
        Input.held.Clear();
    }

    /// <summary>One line of what the player sees and hears now.</summary>
    public string Status()
    {
        // First takes the earliest active set in noon, dusk, night, midnight order and throws
        // InvalidOperationException if none is active; Replace turns "nightSets" into "night".
        var shown = new[] { noonSets, duskSets, nightSets, midnightSets }.First(s => s.activeSelf).name;
        var music = Music.GetComponent<AudioSource>();
        return string.Join(" ",
            $"t={Time.time:0.00}",
            $"player=({Player.transform.position.x:0.0},{Player.transform.position.y:0.0})",
            $"camera=({Camera.transform.position.x:0.0},{Camera.transform.position.y:0.00})",
            $"frozen={MoveMent.freezing}",
            $"fade={FadeImage.color.a:0.00}",
            $"set={shown.Replace("Sets", "")} clock={ClockSprite.sprite.name}",
            $"music={music.clip?.name ?? "none"}@{music.volume:0.00}",
            $"text={(TextBar.gameObject.activeSelf ? $"\"{TextBar.text}\"" : "hidden")}",
            $"z={(Button.activeSelf ? $"{Button.transform.position.y:0}" : "hidden")}",
            $"branch={BranchTextBar.gameObject.activeSelf}",
            $"progress={GC.NowSpeaking} toiletDone={GC.IfToilerOver}",
            $"lamp={Lamplight.activeSelf} black={blackScreen.activeSelf} dungeonLight={dungeonLight.activeSelf}",
            $"sprite={playerSprite.activeSelf}",
            $"highlighted=[{string.Join(",", Highlights.Where(h => h.material.color.a > 1).Select(h => h.gameObject.name))}]",
            $"played: door={doorturn.timesPlayed} typing={Ascent.timesPlayed} switch={turningSE.timesPlayed}",
            $"window={Screen.width}x{Screen.height}");
    }

    /// <summary>
    /// Each trigger stands at floor height with a box width wide and 4 high, matching the player,
    /// plus a SpriteRenderer that is also kept in Highlights. The script is added last and returned
    /// so the caller can fill its fields.
    /// </summary>
    T Trigger<T>(string name, float x, float width) where T : MonoBehaviour, new()
    {
        var trigger = Place(new GameObject(name), x, FloorY);
        Highlights.Add(trigger.AddComponent<SpriteRenderer>());
        trigger.AddComponent<BoxCollider2D>().size = new Vector2(width, 4);
        return trigger.AddComponent<T>();
    }

    /// <summary>
    /// Created active, as every new GameObject is, then switched off. It stays in the scene list,
    /// so it is reachable through the fields but not through GameObject.Find, which skips inactive
    /// objects.
    /// </summary>
    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    /// <summary>
    /// Sets z to 0 and returns the same object, so creation, placement and AddComponent chain in
    /// one expression.
    /// </summary>
    static GameObject Place(GameObject o, float x, float y)
    {
        o.transform.position = new Vector3(x, y, 0);
        return o;
    }
}
