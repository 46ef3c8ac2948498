using UnityEngine;
using Xunit;

// Each test plays one part of the story in the example's room, through the stand-in engine's loop.
public class StoryTests
{
    // Plays the opening monologue through, leaving the player free at the start.
    static Room Freed()
    {
        var room = new Room();
        // Ten seconds passes the point between 9.5 and 9.7 s where the monologue test sees the
        // text bar appear, so Talk has pages to turn.
        room.Play(10);
        Talk(room);
        return room;
    }

    // Types each page and turns it with z until the text bar hides, for at most a few pages.
    static void Talk(Room room)
    {
        // Each page gets 2 s to type (100 steps) and 0.1 s of z (5 steps); the cap of four pages
        // stops the loop if the bar never hides.
        for (var page = 0; page < 4 && room.TextBar.gameObject.activeSelf; page++)
        {
            room.Play(2);
            room.Play(0.1f, "z");
        }
    }

    // x at what the player stands by, then the first page typed.
    static void Look(Room room)
    {
        // Five steps of x, then 75 steps for the first page to finish typing.
        room.Play(0.1f, "x");
        room.Play(1.5f);
    }

    // z, then the next page typed.
    static void TurnPage(Room room)
    {
        room.Play(0.1f, "z");
        room.Play(1.5f);
    }

    static float PlayerX(Room room) => room.Player.transform.position.x;

    [Fact]
    public void Opening_plays_the_door_fades_in_and_starts_the_music()
    {
        var room = new Room();
        var music = room.Music.GetComponent<AudioSource>();
        // 1.98 s is 99 steps, ending with the step at 1.96 s; the door must play in one of the
        // next two steps, at 1.98 or 2.00 s.
        room.Play(1.98f);
        Assert.Equal(0, room.doorturn.timesPlayed);
        room.Play(0.04f);
        Assert.Equal(1, room.doorturn.timesPlayed);
        Assert.Equal(1, room.FadeImage.color.a);
        room.Play(2);
        Assert.InRange(room.FadeImage.color.a, 0.1f, 0.9f);
        room.Play(2);
        Assert.InRange(room.FadeImage.color.a, 0, 0.01f);
        Assert.Null(music.clip);
        // By 40 s in all, the morning clip is set and its volume has reached 0.6, within 0.002.
        room.Play(36);
        Assert.Same(room.Music.sets[0], music.clip);
        Assert.Equal(0.6f, music.volume, 0.002f);
        // NewScene set both sides to 0, so this size can only come from a SetResolution call
        // during the run.
        Assert.Equal((1024, 768), (Screen.width, Screen.height));
    }

    [Fact]
    public void Opening_monologue_types_pages_with_z_then_frees_the_player_once()
    {
        var room = new Room();
        var lines = room.Opening.Content;
        // At 9.5 s the bar is still hidden; 0.2 s later it holds a prefix of 1 to 4 characters of
        // the first line, which is complete within 2 s more.
        room.Play(9.5f);
        Assert.False(room.TextBar.gameObject.activeSelf);
        room.Play(0.2f);
        Assert.True(room.TextBar.gameObject.activeSelf);
        Assert.True(MoveMent.freezing);
        Assert.InRange(room.TextBar.text.Length, 1, 4);
        Assert.StartsWith(room.TextBar.text, lines[0]);
        room.Play(2);
        Assert.Equal(lines[0], room.TextBar.text);
        room.Play(0.1f, "z");
        room.Play(2);
        Assert.Equal(lines[1], room.TextBar.text);
        room.Play(0.1f, "z");
        Assert.False(room.TextBar.gameObject.activeSelf);
        Assert.False(MoveMent.freezing);
        // Five more seconds check that the monologue does not start again once it has run.
        room.Play(5);
        Assert.False(room.TextBar.gameObject.activeSelf);
    }

    [Fact]
    public void Arrows_move_a_free_player_and_the_camera_follows_within_its_limits()
    {
        var room = new Room();
        room.Play(5, "right");
        // The player stays at -30 while the opening holds it; once freed, 1 s of right puts it
        // near -10, so walking covers 20 units per second.
        Assert.Equal(-30, PlayerX(room));
        room.Play(5);
        Talk(room);
        room.Play(1, "right");
        Assert.Equal(-10, PlayerX(room), 0.5f);
        Assert.Equal(PlayerX(room), room.Camera.transform.position.x);
        Assert.Equal(MoveMent.CameraY, room.Camera.transform.position.y);
        room.Play(0.5f, "up");
        // Half a second of up lifts y by 10, the same 20 units per second.
        Assert.Equal(Room.FloorY + 10, room.Player.transform.position.y, 0.5f);
        room.Play(3, "right");
        // Three more seconds of right put x near 50, past the camera's right limit, so the camera
        // stops at RMax.
        Assert.Equal(MoveMent.RMax, room.Camera.transform.position.x);
        room.Play(6, "left");
        Assert.Equal(room.Player.GetComponent<MoveMent>().LMax, room.Camera.transform.position.x);
        room.Ground.Fading();
        // Calling Fading directly must freeze the player: a second of left then moves it by less
        // than 0.5.
        var frozenAt = PlayerX(room);
        room.Play(1, "left");
        Assert.Equal(frozenAt, PlayerX(room), 0.5f);
    }

    [Fact]
    public void The_z_prompt_bobs_only_while_shown()
    {
        var room = new Room();
        room.Play(11);
        Assert.True(room.Button.activeSelf);
        var heights = new System.Collections.Generic.HashSet<float>();
        for (var i = 0; i < 10; i++)
        {
            room.Play(0.02f);
            heights.Add(room.Button.transform.position.y);
        }
        // Ten single steps must see exactly the two heights -95 and -94 and no other.
        Assert.Equal(new System.Collections.Generic.HashSet<float> { -95, -94 }, heights);
        room.Play(0.1f, "z");
        // After z hides the prompt, its height must not change over the next 25 steps.
        var hidden = room.Button.transform.position.y;
        room.Play(0.5f);
        Assert.Equal(hidden, room.Button.transform.position.y);
    }

    [Fact]
    public void Looking_at_a_thing_highlights_it_and_says_the_lines_of_the_progress()
    {
        var room = Freed();
        var shelf = room.Shelf.GetComponent<SpriteRenderer>().material;
        // 0.76 s is 38 steps, taking the player from -30 to about -14.8, inside the shelf's span
        // of -18 to -12. Holding x while walking in highlights the shelf to alpha 1.25 but opens
        // no text.
        room.Play(0.76f, "right", "x");
        Assert.Equal(1.25f, shelf.color.a);
        Assert.False(room.TextBar.gameObject.activeSelf);
        // A new press of x while standing there starts the talk and freezes the player.
        room.Play(0.1f, "x");
        Assert.True(MoveMent.freezing);
        room.Play(1);
        Assert.Equal(room.Shelf.Content_1[0], room.TextBar.text);
        Talk(room);
        Assert.False(MoveMent.freezing);
        // Setting progress directly skips the story ahead to 2, so the shelf answers with
        // Content_2.
        room.GC.NowSpeaking = 2;
        Look(room);
        Assert.Equal(room.Shelf.Content_2[0], room.TextBar.text);
        Talk(room);
        // Half a second right moves the player about 10, to near -4.8: out of the shelf's span and
        // short of the desk's, so the highlight drops back to alpha 1.
        room.Play(0.5f, "right");
        Assert.Equal(1f, shelf.color.a);
    }

    // Talks at the desk up to the lamp question.
    static void AskAboutTheLamp(Room room)
    {
        Look(room);
        TurnPage(room);
        Assert.True(room.BranchTextBar.gameObject.activeSelf);
    }

    [Fact]
    public void Study_lamp_scene_runs_to_night_and_progress_2()
    {
        var room = Freed();
        var music = room.Music.GetComponent<AudioSource>();
        // 1.5 s at 20 units per second brings the player from -30 to the desk at 0.
        room.Play(1.5f, "right");
        AskAboutTheLamp(room);
        // z at the branch declines: both bars hide, the lamp stays off and no switch sound plays.
        room.Play(0.1f, "z");
        Assert.False(room.BranchTextBar.gameObject.activeSelf);
        Assert.False(room.TextBar.gameObject.activeSelf);
        Assert.False(room.Lamplight.activeSelf);
        Assert.Equal(0, room.turningSE.timesPlayed);

        AskAboutTheLamp(room);
        // c accepts: the lamp comes on at once, with one switch sound.
        room.Play(0.1f, "c");
        Assert.True(room.Lamplight.activeSelf);
        Assert.Equal(1, room.turningSE.timesPlayed);
        room.Play(1.5f);
        Assert.Same(room.Music.sets[3], music.clip);
        Assert.True(room.blackScreen.activeSelf);
        room.Play(2);
        Assert.StartsWith(room.TextBar.text, room.Study.Content_scene[0]);
        Talk(room);
        // Paging through the scene's lines moves the room to the night set with the PM10 clock.
        Assert.True(room.nightSets.activeSelf);
        Assert.False(room.noonSets.activeSelf);
        Assert.Same(room.Ground.PM10, room.ClockSprite.sprite);
        room.Play(5);
        Assert.Same(room.Music.sets[2], music.clip);
        room.Play(8);
        Assert.False(room.blackScreen.activeSelf);
        Assert.StartsWith(room.TextBar.text, room.Study.Content_sceneOver[0]);
        Talk(room);
        // Afterwards progress is 2, and the desk answers with Content_2.
        Assert.Equal(2, room.GC.NowSpeaking);
        Assert.False(room.Lamplight.activeSelf);
        Assert.False(MoveMent.freezing);
        Look(room);
        Assert.Equal(room.Study.Content_2[0], room.TextBar.text);
    }

    [Fact]
    public void Toilet_visit_happens_once_at_progress_2()
    {
        var room = Freed();
        // 2.5 s right puts the player at 20, the toilet's centre.
        room.Play(2.5f, "right");
        Look(room);
        Assert.Equal(room.Toilet.Content_1[0], room.TextBar.text);
        Talk(room);
        Assert.True(room.playerSprite.activeSelf);

        // Progress 2 is set directly instead of playing the desk scene.
        room.GC.NowSpeaking = 2;
        room.Play(0.1f, "x");
        Assert.False(room.playerSprite.activeSelf);
        Assert.True(MoveMent.freezing);
        // The sprite is still hidden after 5.7 s and shown again by 6.1 s, when the visit is
        // marked over.
        room.Play(5.7f);
        Assert.False(room.playerSprite.activeSelf);
        room.Play(0.4f);
        Assert.True(room.playerSprite.activeSelf);
        Assert.True(room.GC.IfToilerOver);
        Assert.Equal(1, room.turningSE.timesPlayed);
        Assert.False(MoveMent.freezing);
        Look(room);
        Assert.Equal(room.Toilet.Content_2[0], room.TextBar.text);
    }

    [Fact]
    public void Bed_offers_sleep_after_the_visit_and_wakes_the_player_in_the_dungeon()
    {
        var room = Freed();
        // 3.5 s right reaches the bed at 40.
        room.Play(3.5f, "right");
        Look(room);
        TurnPage(room);
        Assert.Equal(room.Bed.Content_1[1], room.TextBar.text);
        // Before the toilet visit, the bed's second page is plain text with the z prompt and no
        // branch.
        Assert.False(room.BranchTextBar.gameObject.activeSelf);
        Assert.True(room.Button.activeSelf);
        room.Play(0.1f, "z");

        // Marking the visit done directly switches the bed to Content_4, whose second page asks
        // the question.
        room.GC.IfToilerOver = true;
        Look(room);
        TurnPage(room);
        Assert.Equal(room.Bed.Content_4[1], room.TextBar.text);
        Assert.True(room.BranchTextBar.gameObject.activeSelf);
        // The dungeon changes the static CameraY and RMax, which a new Room does not reset. The
        // finally block puts back -86 and 45 even when an assertion fails, so later facts start
        // from those values.
        try
        {
            room.Play(0.1f, "c");
            Assert.True(room.dungeonLight.activeSelf);
            room.Play(2.5f);
            Assert.Equal(1, room.FadeImage.color.a, 0.011f);
            room.Play(7.5f);
            Assert.Equal(room.DungeonPl.transform.position, room.Player.transform.position);
            Assert.Equal(new Vector3(0, -5.45f, -14.8f), room.Camera.transform.position);
            Assert.Equal(32f, MoveMent.RMax);
            // 4.7 s more bring the dungeon music and a fade near 0 with the player still frozen;
            // it is free 0.4 s after that.
            room.Play(4.7f);
            Assert.Same(room.Music.sets[4], room.Music.GetComponent<AudioSource>().clip);
            Assert.InRange(room.FadeImage.color.a, 0, 0.01f);
            Assert.True(MoveMent.freezing);
            room.Play(0.4f);
            Assert.False(MoveMent.freezing);
        }
        finally
        {
            MoveMent.CameraY = -86.0f;
            MoveMent.RMax = 45.0f;
        }
    }

    [Fact]
    public void Set_Ground_shows_the_named_set_and_its_clock_and_ignores_other_names()
    {
        var room = new Room();
        var sets = new[] { room.noonSets, room.duskSets, room.nightSets, room.midnightSets };
        // Each clock sits at the same index as the set it goes with.
        var clocks = new[] { room.Ground.AM6, room.Ground.PM5, room.Ground.PM10, room.Ground.AM2 };
        var names = new[] { "dusk", "night", "midnight", "noon", "evening" };
        // The index of the set each name should leave active. The unknown "evening" keeps noon
        // from the call before it, so an unknown name changes nothing.
        var shown = new[] { 1, 2, 3, 0, 0 };
        for (var i = 0; i < names.Length; i++)
        {
            room.Ground.Set_Ground(names[i]);
            // The check follows one engine step, so the result must still hold after the loop has
            // run once, not only right after the call.
            room.Play(0.02f);
            for (var s = 0; s < sets.Length; s++) Assert.Equal(s == shown[i], sets[s].activeSelf);
            Assert.Same(clocks[shown[i]], room.ClockSprite.sprite);
        }
    }
}
