using UnityEngine;
using Xunit;

public class KioskTests
{
    static GameRun Video(GameController.ReleaseMode mode = GameController.ReleaseMode.Live, bool camera = false)
    {
        return new GameRun(mode, GameController.States.DEMOVIDEO, camera: camera).Do("wait 1");
    }

    /// <summary>Without a camera, moving the mouse is a detected player: 4 s of loading image later, the racer pick.</summary>
    static GameRun InStore(GameController.ReleaseMode mode = GameController.ReleaseMode.Live)
    {
        return Video(mode).Do("mouse 400 300", "wait 5");
    }

    static StageInStoreState StageInStore()
    {
        return (StageInStoreState)GameController.Instance.states[(int)GameController.States.STAGEINSTORE];
    }

    [Fact]
    public void TheVideoLoopsUntilAPlayerIsDetected()
    {
        // The 30-second video goes on past its end, and its sound plays on.
        var run = Video().Do("wait 35");
        Assert.Equal(GameController.States.DEMOVIDEO, run.State);
        var clip = GameObject.Find("DemoClip(Clone)");
        Assert.True(((MovieTexture)clip.GetComponent<GUITexture>().texture).isPlaying);
        Assert.True(clip.GetComponent<AudioSource>().time > 4f);
        run.Do("mouse 400 300", "wait 4");
        Assert.Equal(GameController.States.DEMOVIDEO, run.State);
        run.Do("wait 1");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);
        Assert.DoesNotContain("Exception", run.Output.ToString());

        // With a camera, only a tracked head counts (the tracker reports one for its first frames, so the
        // first round ends at once; nobody stays, and the video comes back): the mouse stands in for it
        // while LeftControl is held.
        run = Video(camera: true).Do("wait 16", "mouse 400 300", "wait 5");
        Assert.Equal(GameController.States.DEMOVIDEO, run.State);
        run.Do("hold LeftControl", "wait 5");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);

        // The state that a detected player leads to is the state's setting.
        run = Video();
        ((DemoVideoState)GameController.Instance.states[(int)GameController.States.DEMOVIDEO]).GoToState = GameController.States.MAINMENU;
        run.Do("mouse 400 300", "wait 5");
        Assert.Equal(GameController.States.MAINMENU, run.State);
    }

    [Fact]
    public void APickedRacerStartsTheShowroomAndTheNextVisitorPicksAgain()
    {
        var run = InStore().Do("click Racer_Pirate", "click Racer_Robot");
        var racers = StageInStore().stageCharacter;
        // The racers show the player's expression; the one picked last is outlined.
        Assert.Equal(InputController.Instance.Mimic.ToString(), racers[2].headRenderer.material.name);
        Assert.Equal(Color.black, racers[1].outlineObjects[0].renderer.materials[1].GetColor("_outline_color"));
        Assert.NotEqual(Color.black, racers[2].outlineObjects[0].renderer.materials[1].GetColor("_outline_color"));

        // Left idle, the pick is gone with the visitor: Start does nothing until the next one picks.
        run.Do("wait 12", "mouse 800 600", "wait 5");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);
        run.Do("click Start", "wait 2");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);
        run.Do("click Racer_Alien", "click Start", "wait 2");
        Assert.Equal(GameController.States.SHOWROOM, run.State);
        Assert.Equal(GameController.Worlds.Alien, Character.Instance.homeworld);
        Assert.DoesNotContain("Exception", run.Output.ToString());
    }

    [Fact]
    public void TenIdleSecondsGoBackToTheVideoButNotWhileTheOperatorAdjusts()
    {
        // The idle count starts over with each movement; 10 s after the last, and 1 s more, the video.
        var run = InStore().Do("wait 6", "mouse 800 600", "wait 9");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);
        run.Do("wait 2.5");
        Assert.Equal(GameController.States.DEMOVIDEO, run.State);

        // The operator view (O, in the operator's mode) holds the count where it was.
        run = InStore(GameController.ReleaseMode.Test).Do("wait 8", "key O", "wait 15");
        Assert.Equal(GameController.States.STAGEINSTORE, run.State);
        run.Do("key O", "wait 3.5");
        Assert.Equal(GameController.States.DEMOVIDEO, run.State);
    }
}
