/*
 * Drives the game end to end the way a player would. Each test rebuilds the room, issues the
 * start's text commands (wait, send, mouse, click, rclick, key) through Program.Command, and then
 * checks the scripts' instances, sound sources and materials. Helpers turn a world position into a
 * screen pixel with the main camera so that a click aims at a given object. Others capture console
 * output for logged messages and look up sounds, ringing sockets and placed cables. Timing checks
 * count the seconds passed in wait commands. Tests run one at a time because they share static
 * instances and the process-wide Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, through the room as the start builds it and its commands.
/// </summary>
public class JobTests
{
    /// <summary>
    /// xUnit builds a new JobTests for each test, so every test starts from a freshly built room.
    /// Random is seeded with the same value each time so that the level's random picks repeat from
    /// run to run.
    /// </summary>
    public JobTests()
    {
        Room.Build();
        UnityEngine.Random.InitState(7);
    }

    // The player's side: the start's own commands.
    static void Do(params string[] commands)
    {
        // Commands run in the order given, each as if the player had typed it.
        foreach (string command in commands) Program.Command(command);
    }

    static void Point(Vector3 world)
    {
        // Projects the world point to screen pixels and drops the depth. Invariant formatting
        // keeps a dot as the decimal separator whatever the current culture, so the command text
        // is the same on every machine.
        Vector3 p = Camera.main.WorldToScreenPoint(world);
        Do(FormattableString.Invariant($"mouse {p.x} {p.y}"));
    }

    static void ClickOn(Component target)
    {
        // Aims at the object's own position, which is where its collider is centred in these
        // tests.
        Point(target.transform.position);
        Do("click");
    }

    static string Output(Action action)
    {
        // Console.Out is swapped for a buffer only while the action runs. The finally restores the
        // real writer even when the action throws, so a failed assertion does not leave later
        // output going into a dead buffer.
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Names match exactly and by case; a name with no sound gives null from Array.Find, and
    /// reading .source then throws.
    /// </summary>
    static AudioSource Source(string soundName) => Array.Find(AudioManager.instance.sounds, s => s.name == soundName).source;
    /// <summary>
    /// The stub Animator reads a flag that was never set as false.
    /// </summary>
    static bool Faded => FadeCanvas.instance.fadeAnim.GetBool("Faded");
    static IncomingConnectionController Controller => IncomingConnectionController.instance;
    /// <summary>
    /// One entry for each filled socket, in socket order, so Cables[0] and Cables[1] are two
    /// different placed cables.
    /// </summary>
    static Cable[] Cables => SocketController.instance.availableSockets.Where(s => s.socketFilled).Select(s => s.cable).ToArray();
    /// <summary>
    /// Single throws unless exactly one top socket is ringing, so callers must have just one call
    /// waiting.
    /// </summary>
    static TopSocket Ringing => TopSocketController.instance.topSockets.Single(t => t.currentState == TopSocket.TopSocketState.callReceived);

    /// <summary>
    /// Lets 0.1 s of game time pass before asking the controller for the next level.
    /// </summary>
    static void StartLevel() => Do("wait 0.1", "send IncomingConnectionController RunNextLevel");

    [Fact]
    public void Opening()
    {
        // At 0.5 s the props scene is loaded and the screen is still faded, with only the ambience
        // playing. By 1.1 s the fade has lifted and the opening music has begun.
        Do("wait 0.5");
        Assert.True(SceneManager.GetSceneByName("RoomProps").isLoaded);
        Assert.True(Faded);
        Assert.False(Source("music_opening").isPlaying);
        Assert.True(Source("ambience").isPlaying);
        Do("wait 0.6");
        Assert.False(Faded);
        Assert.True(Source("music_opening").isPlaying);
    }

    [Fact]
    public void SoundsPlayFadeAndEnd()
    {
        // Timeline: conversation_1 and music start at 0 s, music is told to stop at 1 s, and the
        // check comes at 2 s. Music is then near half volume, so stopping fades it out rather than
        // cutting it. It has gone silent by 3.1 s. conversation_1 outlasts 2 s but has ended by
        // 4.1 s.
        Do("send AudioManager Play conversation_1", "send AudioManager Play music", "wait 1", "send AudioManager Stop music", "wait 1");
        Assert.True(Source("conversation_1").isPlaying);
        Assert.Equal(0.5f, Source("music").volume, 0.05f);
        Do("wait 1.1");
        Assert.False(Source("music").isPlaying);
        Do("wait 1");
        Assert.False(Source("conversation_1").isPlaying);

        // Lookup is case-sensitive, so "Music" is not the "music" sound and the manager logs a
        // not-found message instead.
        Assert.Contains("Sound:Music not found!", Output(() => Do("send AudioManager Play Music")));
        Do("send AudioManager playRandomConvo");
        // Exactly one conversation sound plays; conversation_1 has already ended by this point.
        Assert.Single(AudioManager.instance.sounds, s => s.name.StartsWith("conversation_") && s.source.isPlaying);

        // The loop flag is set on the Sound entry, not on its source. After resetValues is raised,
        // one 0.1 s wait must copy it to the source and clear the flag.
        Array.Find(AudioManager.instance.sounds, s => s.name == "conversation_2").loop = true;
        AudioManager.instance.resetValues = true;
        Do("wait 0.1");
        Assert.True(Source("conversation_2").loop);
        Assert.False(AudioManager.instance.resetValues);
    }

    [Fact]
    public void ALevelSharesItsWiresAndRingsItsCalls()
    {
        StartLevel();
        // The first ring is measured from the moment the level starts.
        float lastRing = Time.time;
        Level level = Controller.levels[0];
        Do("wait 0.1");
        Assert.True(Source("music").isPlaying);
        Assert.Equal(0.95f, Source("music_opening").volume, 0.05f);
        // Every configured wire gets a cable, and the cables together use exactly the level's
        // number of channels.
        Assert.Equal(level.numberOfWires, Cables.Length);
        Assert.Equal(level.numberOfChannels, Cables.Select(c => c.channel).Distinct().Count());

        int rings = 0;
        // Steps of 0.034 s, about one frame at 30 fps, until the controller drops the level. A
        // rise in the number of ringing sockets within a step counts as one new call. Each rise
        // must come at least delayBeforeLevelStart after the one before.
        while (Controller.levelBeingRun != null)
        {
            int ringingBefore = TopSocketController.instance.topSockets.Count(t => t.currentState == TopSocket.TopSocketState.callReceived);
            Do("wait 0.034");
            if (TopSocketController.instance.topSockets.Count(t => t.currentState == TopSocket.TopSocketState.callReceived) > ringingBefore)
            {
                Assert.True(Time.time - lastRing >= IncomingConnectionController.delayBeforeLevelStart);
                lastRing = Time.time;
                rings++;
            }
        }
        // The count equals the level's call total only if no two calls start in the same step.
        Assert.Equal(level.totalCallsToReceive, rings);
    }

    [Fact]
    public void LevelRules()
    {
        Do("wait 0.1");
        // Two requested channels come back distinct.
        SocketChannelSettings[] channels = Controller.getRandomChannels(2);
        Assert.Equal(2, channels.Distinct().Count());
        // Asking for more channels than exist is capped: 5 requested gives 3.
        Assert.Equal(3, Controller.getRandomChannels(5).Length);
        // 7 wires over 3 channels give every channel at least one wire and use all 7, for example
        // 3, 2 and 2.
        var wires = Controller.getNumberOfWiresPerChannel(Controller.getRandomChannels(3), 7);
        Assert.All(wires.Values, n => Assert.True(n >= 1));
        Assert.Equal(7, wires.Values.Sum());

        Level tooFewWires = ScriptableObject.CreateInstance<Level>();
        tooFewWires.numberOfChannels = 2;
        tooFewWires.numberOfWires = 1;
        // Two channels cannot share one wire, so the level is refused: the message is logged, no
        // level is set running and no cables are placed.
        string log = Output(() => Controller.RunLevel(tooFewWires));
        Assert.Contains("Level has more channels than cables configured - not running", log);
        Assert.Null(Controller.levelBeingRun);
        Assert.Empty(Cables);

        // A second call on a channel's only wire waits until the first one ends.
        Level oneWire = ScriptableObject.CreateInstance<Level>();
        (oneWire.numberOfChannels, oneWire.numberOfWires, oneWire.totalCallsToReceive) = (1, 1, 2);
        (oneWire.levelStressCap, oneWire.avgIntervalBetweenConnections, oneWire.avgConnectionDuration) = (3, 4, 8);
        // Calls come about 4 s apart and last about 8 s. At 10 s a second call would overlap the
        // first, so a single top socket holding a channel shows that it waited for the wire. By 15
        // s both calls are over and the level has ended.
        Controller.RunLevel(oneWire);
        Do("wait 10");
        Assert.Single(TopSocketController.instance.topSockets, t => t.currentChannel != null);
        Do("wait 5");
        Assert.Null(Controller.levelBeingRun);
    }

    [Fact]
    public void LevelEndLeadsToTheNextLevelThenTheWinScreen()
    {
        // Runs the first level to its end in frame-sized steps. After 0.1 s the screen is faded,
        // and 3 s later the second level, at index 1, is running with the counter at 2. The
        // counter stays one ahead of the index.
        StartLevel();
        while (Controller.levelBeingRun != null) Do("wait 0.034");
        Do("wait 0.1");
        Assert.True(Faded);
        Do("wait 3");
        Assert.Equal(2, Controller.currentlyRunningLevel);
        Assert.Same(Controller.levels[1], Controller.levelBeingRun);
        Assert.False(Faded);

        while (Controller.levelBeingRun != null) Do("wait 0.034");
        // Once the last level ends, within 5.1 s the controller logs that no levels remain and
        // shows the win screen with its sound. 2 s later the fade lifts and the counter is back at
        // 0.
        Assert.Contains("NO Mo levels to run", Output(() => Do("wait 5.1")));
        Assert.True(FadeCanvas.instance.winScreen.activeSelf);
        Assert.True(Source("connection_successful").isPlaying);
        Do("wait 2");
        Assert.False(Faded);
        Assert.Equal(0, Controller.currentlyRunningLevel);
    }

    [Fact]
    public void CableStandsUpFromItsSocket()
    {
        Do("wait 0.1");
        SocketChannelSettings channel = HayWiresSettings.socketSettings.availableChannels[1];
        CableSettings settings = HayWiresSettings.cableManager.defaultCable;
        // Places one cable of channel 1 in a random free socket; Single below then proves no other
        // socket was filled.
        SocketController.instance.FillRandomAvailSocketWithCableOfChannel(channel, settings);
        Do("wait 0.1");
        Socket socket = SocketController.instance.availableSockets.Single(s => s.socketFilled);
        Cable cable = socket.cable;

        Assert.Equal(channel.channelSocketMaterial, socket.socketRenderer.material);
        Assert.Equal(settings.numberOfSections, cable.cableSections.Count);
        Assert.True(cable.cableSections[0].sectionBody.isKinematic);
        for (int i = 0; i < settings.numberOfSections; i++)
        {
            CableSection section = cable.cableSections[i];
            // Section i is centred heightOfSection × (i + 0.5) above the socket, straight up at
            // the socket's x. With a height of 0.1, section 0 sits 0.05 up and section 2 sits 0.25
            // up.
            Assert.Equal(socket.transform.position.y + settings.heightOfSection * (i + 0.5f), section.transform.position.y, 0.001f);
            Assert.Equal(socket.transform.position.x, section.transform.position.x, 0.001f);
            // The line renderer's point i lies exactly on section i. Each joint after the first
            // hangs on the section below it, and the kinematic first section anchors the chain.
            Assert.Equal(section.transform.position, cable.lineRenderer.GetPosition(i));
            if (i > 0) Assert.Same(cable.cableSections[i - 1].sectionBody, section.joint.connectedBody);
        }
        Assert.Equal(channel.channelCableMaterial, cable.lineRenderer.material);
        // The top section is on the grab layer, and its CableGrabSphere points back to its own
        // cable, which is how a click finds the cable.
        Assert.Equal(LayerMask.NameToLayer("CableGrabSphere"), cable.terminalSection.gameObject.layer);
        Assert.Same(cable, cable.terminalSection.GetComponent<CableGrabSphere>().parentCable);
    }

    [Fact]
    public void CallsRingFreeSocketsForTheirLength()
    {
        Do("wait 0.1");
        SocketChannelSettings channel = HayWiresSettings.socketSettings.availableChannels[0];
        // Rings one free top socket for 2 s. Its light takes the channel's socket material, and
        // the switch-on sound plays.
        TopSocketController.instance.setCallReceived(channel, 2);
        TopSocket ringing = Ringing;
        Assert.Equal(channel.channelSocketMaterial, ringing.lightRenderer.material);
        Assert.True(Source("light_turn_on").isPlaying);
        // Three more calls leave every top socket ringing, so four calls are enough to fill them
        // all.
        for (int i = 0; i < 3; i++) TopSocketController.instance.setCallReceived(channel, 2);
        Assert.All(TopSocketController.instance.topSockets, t => Assert.Equal(TopSocket.TopSocketState.callReceived, t.currentState));

        // The first call goes unanswered past its 2 s, so it is rejected and its light turns off.
        Do("wait 2.1");
        Assert.Equal(TopSocket.TopSocketState.callRejected, ringing.currentState);
        Assert.Equal(HayWiresSettings.socketSettings.lightOffMaterial, ringing.lightRenderer.material);

        TopSocketController.instance.setCallReceived(channel, 1);
        // Clearing right after a fresh 1 s call still leaves every socket idle once that second
        // has passed.
        TopSocketController.instance.ClearAllSockets();
        Do("wait 1.1");
        Assert.All(TopSocketController.instance.topSockets, t => Assert.Equal(TopSocket.TopSocketState.idle, t.currentState));
    }

    [Fact]
    public void CursorTakesDragsPlugsAndDropsCables()
    {
        StartLevel();
        CursorBehaviour cursor = CursorBehaviour.instance;
        CableGrabSphere first = Cables[0].terminalSection.GetComponent<CableGrabSphere>();
        CableGrabSphere second = Cables[1].terminalSection.GetComponent<CableGrabSphere>();
        TopSocket socket = TopSocketController.instance.topSockets[1];

        // Picking a cable up makes its top section kinematic for as long as it is held.
        ClickOn(first);
        Assert.Equal(GameState.cableInHand, cursor.currentState);
        Assert.Same(first, cursor.currentlyGrabbedCableSphere);
        Assert.True(first.parentCable.terminalSection.sectionBody.isKinematic);

        // After a move to pixel (900, 500) and one short wait, the held sphere projects onto that
        // pixel within half a pixel, so it follows the pointer.
        Do("mouse 900 500", "wait 0.1");
        Vector3 onScreen = Camera.main.WorldToScreenPoint(first.transform.position);
        Assert.Equal(900, onScreen.x, 0.5f);
        Assert.Equal(500, onScreen.y, 0.5f);

        // Clicking a top socket while holding a cable plugs it in: the sphere snaps to the
        // socket's position and the hand is freed.
        ClickOn(socket);
        Assert.Same(first, socket.connectedCableSphere);
        Assert.Equal(socket.transform.position, first.transform.position);
        Assert.Equal(GameState.handFree, cursor.currentState);

        // A socket that is already taken keeps its first cable and the second stays in hand. A
        // right click drops it and hands its top section back to physics.
        ClickOn(second);
        ClickOn(socket);
        Assert.Same(first, socket.connectedCableSphere);
        Assert.Equal(GameState.cableInHand, cursor.currentState);
        Do("rclick");
        Assert.Equal(GameState.handFree, cursor.currentState);
        Assert.False(second.parentCable.terminalSection.sectionBody.isKinematic);

        // Taking up a plugged cable and right-clicking unplugs it from both sides: the socket
        // forgets the sphere and the sphere forgets the socket.
        ClickOn(first);
        Do("rclick");
        Assert.Null(socket.connectedCableSphere);
        Assert.Null(first.topSocketPluggedInto);
    }

    [Fact]
    public void ScoringJudgesTheCablePluggedIntoARingingSocket()
    {
        StartLevel();
        SocketChannelSettings channel = Cables[0].channel;
        CableGrabSphere right = Cables[0].terminalSection.GetComponent<CableGrabSphere>();
        CableGrabSphere wrong = Cables.First(c => c.channel != channel).terminalSection.GetComponent<CableGrabSphere>();

        // The call rings for 5 s, long enough for the clicks that follow. A cable of another
        // channel is rejected with the false material and a spark, and stress goes to 1.
        TopSocketController.instance.setCallReceived(channel, 5);
        TopSocket socket = Ringing;
        ClickOn(wrong);
        ClickOn(socket);
        Assert.Equal(TopSocket.TopSocketState.callRejected, socket.currentState);
        Assert.Equal(HayWiresSettings.socketSettings.validationFalseMaterial, socket.validationRenderer.material);
        Assert.True(Source("light_failed_spark").isPlaying);
        Assert.Equal(1, StressLights.instance.currentStress);

        // Takes the wrong cable back out before a new call rings on the same channel.
        ClickOn(wrong);
        Do("rclick");
        TopSocketController.instance.setCallReceived(channel, 5);
        socket = Ringing;
        ClickOn(right);
        ClickOn(socket);
        // The cable of the ringing channel connects: the true material shows, a conversation
        // starts and stress is back at 0.
        Assert.Equal(TopSocket.TopSocketState.callConnected, socket.currentState);
        Assert.Equal(HayWiresSettings.socketSettings.validationTrueMaterial, socket.validationRenderer.material);
        Assert.Contains(AudioManager.instance.sounds, s => s.name.StartsWith("conversation_") && s.source.isPlaying);
        Assert.Equal(0, StressLights.instance.currentStress);

        // A 1 s call that nobody answers raises stress by one once it runs out.
        TopSocketController.instance.setCallReceived(channel, 1);
        Do("wait 1.1");
        Assert.Equal(1, StressLights.instance.currentStress);

        // With no level running, a failed score leaves stress unchanged.
        Controller.levelBeingRun = null;
        Controller.setScoreType(ScoreType.callFailed);
        Assert.Equal(1, StressLights.instance.currentStress);
    }

    [Fact]
    public void StressAtTheCapFiresThePlayerOnce()
    {
        StartLevel();
        StressLights lights = StressLights.instance;
        lights.addStress(2);
        // The number of lit lights follows the stress. Adding -5 stops at 0, and then every light
        // is off.
        Assert.Equal(3, lights.lights.Count(l => l.material == lights.lightOnMaterial));
        lights.addStress(-5);
        Assert.Equal(0, lights.currentStress);
        Assert.All(lights.lights, l => Assert.Equal(lights.lightOffMaterial, l.material));

        // Reaching 5 lights all five and starts the fade.
        lights.addStress(5);
        Assert.Equal(5, lights.lights.Count(l => l.material == lights.lightOnMaterial));
        Assert.True(Faded);
        Do("wait 1.5");
        // One more point after the firing has begun must not start a second firing; the checks
        // below confirm that.
        lights.addStress(1);
        Do("wait 0.6");
        Assert.True(FadeCanvas.instance.firedScreen.activeSelf);
        Assert.True(Source("light_failed_spark").isPlaying);
        Assert.Empty(Cables);
        Assert.Equal(0, lights.currentStress);
        Assert.Equal(0, Controller.currentlyRunningLevel);
        // A second firing would spark again 1.5 s after the first.
        Do("wait 1.7");
        Assert.False(Source("light_failed_spark").isPlaying);
        Do("wait 0.3");
        Assert.False(Faded);
        // The level that was running issues no more calls and goes on to no next level.
        Do("wait 8");
        Assert.All(TopSocketController.instance.topSockets, t => Assert.Null(t.currentChannel));
        Assert.Empty(Cables);
    }

    [Fact]
    public void WinningShowsTheWinScreenAndGoesBackToLevelZero()
    {
        StartLevel();
        // Winning fades at once. 2.1 s later the win screen and its sound are showing, the cables
        // are gone and the counter is back at 0. 2 s after that the fade lifts.
        Do("send IncomingConnectionController WonGame");
        Assert.True(Faded);
        Do("wait 2.1");
        Assert.True(FadeCanvas.instance.winScreen.activeSelf);
        Assert.True(Source("connection_successful").isPlaying);
        Assert.Empty(Cables);
        Assert.Equal(0, Controller.currentlyRunningLevel);
        Do("wait 2");
        Assert.False(Faded);
    }

    [Fact]
    public void ClockTurnsOnceOverTheLevelAndHaltsWhilePaused()
    {
        // Waits out the opening for 0.4 s before starting the level.
        Do("wait 0.4");
        StartLevel();
        Transform needle = Clock.instance.needle;
        Do("wait " + Controller.levels[0].levelTimeLength / 4);
        // After a quarter of the level the needle reads 270°, that is -90° about y within 3°: a
        // quarter turn in the negative direction.
        Assert.Equal(270, needle.localRotation.eulerAngles.y, 3f);
        // Opening the diary pauses time, so 2 s later the needle has not moved.
        ClickOn(Diary.instance);
        Do("wait 2");
        Assert.Equal(270, needle.localRotation.eulerAngles.y, 3f);
        Clock.instance.Clear();
        Do("click", "wait 1");
        // After Clear the needle is back at exactly 0.
        Assert.Equal(0, needle.localRotation.eulerAngles.y);
    }

    [Fact]
    public void DiaryIsTheMenu()
    {
        Do("wait 0.4");
        Diary diary = Diary.instance;
        // Opening the diary enters the menu state, sets the time scale to 0 and plays the opening
        // sound. A click at (10, 10), off the diary, closes it again.
        ClickOn(diary);
        Assert.Equal(GameState.menu, CursorBehaviour.instance.currentState);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Source("instructions_open").isPlaying);
        Do("mouse 10 10", "click");
        Assert.Equal(GameState.handFree, CursorBehaviour.instance.currentState);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Source("instructions_close").isPlaying);

        // Besides a click elsewhere, a right click and the return button also close the menu and
        // restore time. The return button also clears the InMenu flag.
        Do("wait 0.4");
        ClickOn(diary);
        Do("rclick");
        Assert.Equal(1, Time.timeScale);
        Do("wait 0.4");
        ClickOn(diary);
        Do("send Diary returnToGamePressed");
        Assert.Equal(1, Time.timeScale);
        Assert.False(diary.diaryAnim.GetBool("InMenu"));

        Do("wait 0.4");
        ClickOn(diary);
        // Restart closes the menu and sets the first level running again with the hand free.
        Do("send Diary restartGamePressed", "wait 0.1");
        Assert.Equal(GameState.handFree, CursorBehaviour.instance.currentState);
        Assert.Equal(1, Time.timeScale);
        Assert.Same(Controller.levels[0], Controller.levelBeingRun);

        // Muting sets each mixer group to -80 dB. Sending MusicMute again toggles music back to 0
        // dB.
        Do("send Diary MusicMute", "send Diary SFXMute");
        diary.mainMixer.GetFloat("MusicVolume", out float music);
        diary.mainMixer.GetFloat("SFXVolume", out float sfx);
        Assert.Equal((-80f, -80f), (music, sfx));
        Do("send Diary MusicMute");
        diary.mainMixer.GetFloat("MusicVolume", out music);
        Assert.Equal(0, music);

        // Quitting is seen through the Application.quitting event.
        bool quit = false;
        Application.quitting += () => quit = true;
        Do("send Diary quitGamePressed");
        Assert.True(quit);
    }

    [Fact]
    public void CameraLookIsBoundedAndComesBackToRest()
    {
        Transform camera = Camera.main.transform;
        // Holding Horizontal at 1 for 3 s turns the view to about 30° of yaw and no further, with
        // no roll.
        Do("key Horizontal 1", "wait 3");
        Assert.InRange(camera.rotation.eulerAngles.y, 29, 30.2f);
        Assert.Equal(0, camera.rotation.eulerAngles.z, 0.01f);
        // Holding Vertical at -1 pitches the view to about 30° about x.
        Do("key Horizontal 0", "key Vertical -1", "wait 3");
        Assert.InRange(camera.rotation.eulerAngles.x, 29, 30.2f);
        // Ten seconds after release the view is back at rest, at 0° yaw and 15° pitch.
        Do("key Vertical 0", "wait 10");
        Assert.Equal(0, camera.rotation.eulerAngles.y, 0.01f);
        Assert.Equal(15, camera.rotation.eulerAngles.x, 0.01f);
    }

    [Fact]
    public void ButtonFlipsOnEveryClick()
    {
        // The button starts off, and each OnClick flips it.
        Do("send Button OnClick");
        Assert.True(GameObject.Find("Button").GetComponent<Button>().isOn);
        Do("send Button OnClick");
        Assert.False(GameObject.Find("Button").GetComponent<Button>().isOn);
    }

    [Fact]
    public void SettingsReadAsNullWhenMissingAndTheFirstPersistentObjectsStays()
    {
        Assert.NotNull(HayWiresSettings.cableManager.defaultCable);
        // With its settings asset removed, the socket settings read as null rather than throwing.
        HayWiresSettings.instance.socketSettingsInstance = null;
        Assert.Null(HayWiresSettings.socketSettings);

        PersistentObjects first = PersistentObjects.instance;
        // A second PersistentObjects leaves the first as the instance.
        new GameObject("SecondPersistentObjects").AddComponent<PersistentObjects>();
        Assert.Same(first, PersistentObjects.instance);
    }
}
