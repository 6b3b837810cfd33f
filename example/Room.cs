/*
 * Assembles the playable scene in code: layer names; channel, cable and socket settings; the sound
 * bank and mixer; the camera; both socket rows and the board; the clock, stress lights and fade;
 * the diary, cursor and level controller. Make creates each object inactive, so its fields can be
 * wired before SetActive(true) triggers Awake. Child adds parented objects and Renderer adds
 * renderers with a material. Order matters: the settings holder is activated first, and each
 * socket controller is activated before the sockets that register with it. Build begins with
 * Engine.Reset, so it always starts from an empty scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;

/// <summary>
/// Builds from the game's classes what its scene and assets would hold, with placeholder art: a
/// material is a name, a clip a length of silence. Each object is set up inactive and then
/// activated, so its fields are set before Awake, as a scene does.
/// </summary>
public static class Room
{
    /// <summary>
    /// These layer numbers feed both Make's layer argument and the cursor masks at the end of
    /// Build.
    /// </summary>
    public const int CableGrabSphereLayer = 8, TopSocketLayer = 9, BoardLayer = 10, DiaryLayer = 11;

    public static void Build()
    {
        // Clears any earlier scene and resets time, input, loaded scenes and quit handlers, so
        // Build can be called again.
        Engine.Reset();
        LayerMask.layerNames[0] = "Default";
        LayerMask.layerNames[CableGrabSphereLayer] = "CableGrabSphere";
        LayerMask.layerNames[TopSocketLayer] = "TopSocket";
        LayerMask.layerNames[BoardLayer] = "Board";
        LayerMask.layerNames[DiaryLayer] = "Diary";

        // Settings
        var channels = new List<SocketChannelSettings>();
        foreach (string colour in new[] { "red", "green", "blue" })
        {
            var channel = ScriptableObject.CreateInstance<SocketChannelSettings>();
            // The colour serves as both the asset name and the GUID, so the three channels differ
            // in both.
            channel.name = channel.GUID = colour;
            channel.channelSocketMaterial = new Material(colour + "Light");
            channel.channelCableMaterial = new Material(colour + "Cable");
            channels.Add(channel);
        }

        // The section prefab sits at y -20, far below the board, and its renderer is turned off,
        // so Show never lists it.
        GameObject sectionPrefab = Make("CableSectionPrefab", 0, -20, 0);
        CableSection section = sectionPrefab.AddComponent<CableSection>();
        section.sectionBody = sectionPrefab.AddComponent<Rigidbody>();
        section.joint = sectionPrefab.AddComponent<ConfigurableJoint>();
        section.meshRenderer = sectionPrefab.AddComponent<MeshRenderer>();
        section.meshRenderer.enabled = false;
        // The collider's radius matches the cable's grabSphereRadius of 0.3.
        sectionPrefab.AddComponent<SphereCollider>().radius = 0.3f;
        sectionPrefab.SetActive(true);

        var cable = ScriptableObject.CreateInstance<CableSettings>();
        cable.cableName = "default";
        cable.sectionMaterial = new Material("cableSection");
        cable.sectionPrefab = sectionPrefab;
        cable.numberOfSections = 6;
        cable.heightOfSection = 0.25f;
        cable.grabSphereRadius = 0.3f;
        var cableManager = ScriptableObject.CreateInstance<CableManagerSettings>();
        cableManager.defaultCable = cable;

        var socketSettings = ScriptableObject.CreateInstance<SocketControllerSettings>();
        socketSettings.lightOffMaterial = new Material("lightOff");
        socketSettings.validationOffMaterial = new Material("validationOff");
        socketSettings.validationTrueMaterial = new Material("validationTrue");
        socketSettings.validationFalseMaterial = new Material("validationFalse");
        socketSettings.availableChannels = channels.ToArray();

        GameObject settings = Make("HayWiresSettings", 0, 0, 0);
        HayWiresSettings hayWiresSettings = settings.AddComponent<HayWiresSettings>();
        hayWiresSettings.cableManagerInstance = cableManager;
        hayWiresSettings.socketSettingsInstance = socketSettings;
        // Activated before every object that follows, so its Awake runs before any of theirs.
        settings.SetActive(true);

        // Sound
        var mixer = new AudioMixer { name = "MainMixer" };
        // Both buses start at 0 dB; Show reads them back through the diary's mixer.
        mixer.SetFloat("MusicVolume", 0);
        mixer.SetFloat("SFXVolume", 0);
        var music = new AudioMixerGroup { name = "Music" };
        var sfx = new AudioMixerGroup { name = "SFX" };
        var sounds = new List<Sound>();
        // Clips are mono at 1000 samples a second, so the length in samples is seconds × 1000: 0.5
        // s gives 500 samples and 60 s gives 60000. No data is written, so each clip is silent.
        void AddSound(string name, float seconds, AudioMixerGroup group, bool loop = false) =>
            sounds.Add(new Sound { name = name, clip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false), mixerBus = group, loop = loop });
        // Both music tracks and the ambience loop; the one-shot effects do not.
        AddSound("music_opening", 60, music, true);
        AddSound("music", 60, music, true);
        AddSound("ambience", 30, sfx, true);
        AddSound("light_turn_on", 0.5f, sfx);
        AddSound("connection_successful", 2, sfx);
        AddSound("light_failed_spark", 1, sfx);
        for (int i = 1; i <= 4; i++)
        {
            AddSound("conversation_" + i, 3, sfx);
        }
        AddSound("instructions_open", 0.5f, sfx);
        AddSound("instructions_close", 0.5f, sfx);
        GameObject audio = Make("AudioManager", 0, 0, 0);
        AudioManager audioManager = audio.AddComponent<AudioManager>();
        audioManager.sounds = sounds.ToArray();
        audioManager.audioFallOffSpeed = 0.5f;
        audio.SetActive(true);

        // The camera looks at the board from in front, pitched 15 degrees down.
        GameObject cameraObject = Make("MainCamera", 0, 3.5f, -9);
        cameraObject.transform.rotation = Quaternion.Euler(15, 0, 0);
        cameraObject.AddComponent<Camera>();
        CameraLook look = cameraObject.AddComponent<CameraLook>();
        // Both curves run from 0.1 at 1 to 1 at 3, so the two axes behave alike.
        look.resistanceDropOffCurveHorizontal = new AnimationCurve(new Keyframe(1, 0.1f), new Keyframe(3, 1));
        look.resistanceDropOffCurveVertical = new AnimationCurve(new Keyframe(1, 0.1f), new Keyframe(3, 1));
        look.horizontalAngleBoundsLimit = 30;
        look.verticalAngleBounds = 15;
        look.rotateSpeed = 1;
        cameraObject.SetActive(true);

        // The switchboard: a row of lower sockets, a row of upper sockets and the board behind.
        GameObject socketController = Make("SocketController", 0, 0, 0);
        // The controller is active before any socket exists, so its Awake comes before every
        // Socket.Start that calls AddSocket.
        socketController.AddComponent<SocketController>();
        socketController.SetActive(true);
        for (int i = 0; i < 6; i++)
        {
            // Six sockets one unit apart along x, from Socket1 at -2.5 to Socket6 at 2.5. They
            // have no collider and stay on the default layer.
            GameObject socketObject = Make("Socket" + (i + 1), -2.5f + i, 0, 0);
            Socket socket = socketObject.AddComponent<Socket>();
            socket.socketRenderer = Renderer(socketObject, socketSettings.lightOffMaterial);
            socketObject.SetActive(true);
        }

        GameObject topSocketController = Make("TopSocketController", 0, 0, 0);
        // Likewise, this controller is active before the top sockets register in their Start.
        topSocketController.AddComponent<TopSocketController>();
        topSocketController.SetActive(true);
        for (int i = 0; i < 4; i++)
        {
            // x = -2.25 + 1.5i places the four top sockets at -2.25, -0.75, 0.75 and 2.25, three
            // units above the lower row, on the layer the cursor's click mask hits.
            GameObject topSocketObject = Make("TopSocket" + (i + 1), -2.25f + 1.5f * i, 3, 0, TopSocketLayer);
            topSocketObject.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
            TopSocket topSocket = topSocketObject.AddComponent<TopSocket>();
            topSocket.lightRenderer = Renderer(topSocketObject, socketSettings.lightOffMaterial);
            // The validation light is a child 0.6 above its socket. Child activates it, but it
            // stays inactive in the hierarchy until the socket object is activated.
            topSocket.validationRenderer = Renderer(Child(topSocketObject, "TopSocket" + (i + 1) + "Validation", 0, 0.6f, 0), socketSettings.validationOffMaterial);
            topSocketObject.SetActive(true);
        }

        // The board lies 0.3 behind the sockets, with a 14 by 9 collider on the Board layer that
        // the cursor's cable-in-hand mask hits.
        GameObject board = Make("Board", 0, 1.5f, 0.3f, BoardLayer);
        board.AddComponent<BoxCollider>().size = new Vector3(14, 9, 0.1f);
        board.SetActive(true);

        // The clock, the stress lights and the fade with its screens
        GameObject clockObject = Make("Clock", -4.5f, 4.5f, 0);
        Clock clock = clockObject.AddComponent<Clock>();
        // The needle sits 0.1 closer to the camera, which stands at z -9, so it is in front of the
        // clock.
        GameObject needle = Child(clockObject, "ClockNeedle", 0, 0, -0.1f);
        Renderer(needle, new Material("needle"));
        clock.needle = needle.transform;
        clockObject.SetActive(true);

        GameObject stressObject = Make("StressLights", 4.5f, 4.5f, 0);
        StressLights stressLights = stressObject.AddComponent<StressLights>();
        stressLights.lightOnMaterial = new Material("stressOn");
        stressLights.lightOffMaterial = new Material("stressOff");
        stressLights.lights = new MeshRenderer[5];
        for (int i = 0; i < 5; i++)
        {
            // Offsets from -1 to 1 in steps of 0.5 place the five lights at x 3.5, 4, 4.5, 5 and
            // 5.5.
            stressLights.lights[i] = Renderer(Child(stressObject, "StressLight" + (i + 1), -1 + 0.5f * i, 0, 0), stressLights.lightOffMaterial);
        }
        stressObject.SetActive(true);

        GameObject fadeObject = Make("FadeCanvas", 0, 1.5f, -1);
        FadeCanvas fade = fadeObject.AddComponent<FadeCanvas>();
        // fadeAnim must be set before activation, because FadeCanvas.Awake calls setFade, which
        // uses it.
        fade.fadeAnim = fadeObject.AddComponent<Animator>();
        fade.winScreen = Child(fadeObject, "WinScreen", 0, 0, 0);
        Renderer(fade.winScreen, new Material("winScreen"));
        // Both screens start hidden; showWIN and showFired turn them on.
        fade.winScreen.SetActive(false);
        fade.firedScreen = Child(fadeObject, "FiredScreen", 0, 0, 0);
        Renderer(fade.firedScreen, new Material("firedScreen"));
        fade.firedScreen.SetActive(false);
        fadeObject.SetActive(true);

        // The desk: the diary, the cursor and the game's controllers
        GameObject diaryObject = Make("Diary", 4.5f, -1.5f, -1.5f, DiaryLayer);
        diaryObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 0.3f, 1);
        Renderer(diaryObject, new Material("diary"));
        Diary diary = diaryObject.AddComponent<Diary>();
        // Show reads the bus volumes through the Diary's mainMixer field.
        diary.mainMixer = mixer;
        diary.diaryAnim = diaryObject.AddComponent<Animator>();
        diaryObject.SetActive(true);

        GameObject eventSystem = Make("EventSystem", 0, 0, 0);
        eventSystem.AddComponent<EventSystem>();
        eventSystem.SetActive(true);

        GameObject cursorObject = Make("Cursor", 0, 0, 0);
        CursorBehaviour cursor = cursorObject.AddComponent<CursorBehaviour>();
        // With a free hand the cursor hits grab spheres and the diary: 1 << 8 | 1 << 11 = 256 +
        // 2048 = 2304. The cable-in-hand mask is 1024 (the board) and its click mask is 512 (the
        // top sockets). The menu mask 0 hits nothing.
        cursor.handFreeLayerMask = 1 << CableGrabSphereLayer | 1 << DiaryLayer;
        cursor.cableInHandLayerMask = 1 << BoardLayer;
        cursor.cableInHandClickLayerMask = 1 << TopSocketLayer;
        cursor.menuLayerMask = 0;
        cursorObject.SetActive(true);

        GameObject controller = Make("IncomingConnectionController", 0, 0, 0);
        // Two levels: 15 s with 3 wires, 2 channels and 3 calls, then 20 s with 5 wires, 3
        // channels and 4 calls.
        controller.AddComponent<IncomingConnectionController>().levels = new[]
        {
            MakeLevel(15, 3, 2, 3),
            MakeLevel(20, 5, 3, 4),
        };
        controller.SetActive(true);

        GameObject start = Make("GameStart", 0, 0, 0);
        start.AddComponent<GameStart>().timeBeforeFadeIn = 1;
        start.SetActive(true);

        Make("PersistentObjects", 0, 0, 0).AddComponent<PersistentObjects>().gameObject.SetActive(true);
        Make("Button", 0, 0, 0).AddComponent<Button>().gameObject.SetActive(true);
    }

    /// <summary>
    /// A level whose calls come every 4 s and last 8 s, with a stress cap of 3.
    /// </summary>
    static Level MakeLevel(float seconds, int wires, int channels, int calls)
    {
        var level = ScriptableObject.CreateInstance<Level>();
        level.levelTimeLength = seconds;
        // Success lowers stress by 1 and failure raises it by 1, so with no successes three failed
        // calls reach the cap of 3.
        level.levelStressCap = 3;
        level.stressChangeForCallSuccess = -1;
        level.stressChangeForCallFail = 1;
        level.numberOfWires = wires;
        level.numberOfChannels = channels;
        level.avgConnectionDuration = 8;
        level.connectionDurationDeviation = 0.2f;
        level.avgIntervalBetweenConnections = 4;
        level.intervalDeviation = 0.2f;
        level.totalCallsToReceive = calls;
        return level;
    }

    static GameObject Make(string name, float x, float y, float z, int layer = 0)
    {
        // The object is left inactive; each caller activates it once its components are set up.
        var o = new GameObject(name) { layer = layer };
        o.SetActive(false);
        o.transform.position = new Vector3(x, y, z);
        return o;
    }

    static GameObject Child(GameObject parent, string name, float x, float y, float z)
    {
        GameObject child = Make(name, 0, 0, 0);
        child.transform.SetParent(parent.transform);
        // Position is set in world terms after parenting: a needle offset of (0, 0, -0.1) on the
        // clock at (-4.5, 4.5, 0) lands at (-4.5, 4.5, -0.1).
        child.transform.position = parent.transform.position + new Vector3(x, y, z);
        child.SetActive(true);
        return child;
    }

    static MeshRenderer Renderer(GameObject o, Material material)
    {
        MeshRenderer renderer = o.AddComponent<MeshRenderer>();
        renderer.material = material;
        return renderer;
    }
}
