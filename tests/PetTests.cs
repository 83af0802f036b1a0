/*
 * Tests the pet's sleep, walking, touch and dance behaviour. Each test builds the scene's objects
 * by hand, drives it with EngineHost taps, frame steps and timed runs, and checks animator states,
 * transforms and DAL values. The constructor resets to the living room through Game.Fresh. Tests
 * that need another room call Fresh again with that scene before building anything. Small builders
 * (Pet, Spot, Light, Zz, Walker, Dance) set only the fields the assertions read. Most tests step
 * one frame after building and before the first tap.
 */
using DAL;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs 11 (sleep), 12 (pet walking), 13 (touching the pet and hot spots) and 18 (dance).</summary>
public class PetTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so every test starts from the first-run saves, an
    /// empty world and the living room.
    /// </summary>
    public PetTests() { Game.Fresh(); }

    /// <summary>
    /// The pet is an object named "girl" holding a GLAniController and an Animator. Anim and the
    /// assertions read that Animator's layer-0 state.
    /// </summary>
    static GLAniController Pet()
    {
        var pet = Game.Make<GLAniController>("girl");
        pet.gameObject.AddComponent<Animator>();
        return pet;
    }

    /// <summary>
    /// Reads layer 0 of the first Animator found on the component's object or its children. This
    /// lets it take either the pet controller or a bare Animator.
    /// </summary>
    static AnimatorStateInfo Anim(Component c) { return c.GetComponentInChildren<Animator>().GetCurrentAnimatorStateInfo(0); }

    /// <summary>
    /// Puts the new component's object on the HotSpot layer at screen point (x, 100). A later
    /// EngineHost.Tap(x, 100) then lands on its collider.
    /// </summary>
    static T Spot<T>(string name, float x) where T : Component
    {
        var s = Game.Make<T>(name);
        Game.Tappable(s.gameObject, "HotSpot", x, 100);
        return s;
    }

    /// <summary>
    /// The lamp sits at x = 100, so Tap(100, 100) hits it. Two distinct clips let the sleep test
    /// check that Sleep2 is the one assigned after going to sleep.
    /// </summary>
    static LightHotSpot Light()
    {
        var hs = Spot<LightHotSpot>("lamp", 100);
        hs.Lights = new GameObject("Lights");
        hs._source = hs.gameObject.AddComponent<AudioSource>();
        hs._light = hs.gameObject.AddComponent<Light>();
        hs.sleep1 = new AudioClip();
        hs.Sleep2 = new AudioClip();
        return hs;
    }

    /// <summary>
    /// The bedroom flag decides which particle system the sleep tests expect to play. It is
    /// ZZForSleepScene in the bedroom and ZZForOtherScene elsewhere.
    /// </summary>
    static SleepSceneModifier Zz(GameObject pet, bool bedroom)
    {
        var m = Game.Make<SleepSceneModifier>();
        m.Charerater = pet;
        m.IsBedRoomScene = bedroom;
        m.ZZForSleepScene = Game.Make<ParticleSystem>("ZZForSleepScene", m.gameObject);
        m.ZZForOtherScene = Game.Make<ParticleSystem>("ZZForOtherScene", m.gameObject);
        return m;
    }

    [Fact]
    public void Sleep_TapOnBedroomLightSleepsThenWakesPet()
    {
        // Fresh runs again here, after the constructor's living-room reset, so that the lamp and
        // the modifier start in the bedroom.
        Game.Fresh("BedRoom_Scene");
        var pet = Pet();
        Game.Make<GLIptController>();
        var hs = Light();
        var zz = Zz(pet.gameObject, true);
        var mask = Game.Make<SleepingMask>();
        mask.Mask = new GameObject("Mask");
        // The mask must start hidden. This frame lets the objects start before anything is tapped.
        Game.Frames(1);
        Assert.False(mask.Mask.activeSelf);

        // The first lamp tap puts the pet to sleep. It dims the light to 0.5, turns the Lights
        // object on, switches to Sleep2 and shows the mask, all within one frame.
        EngineHost.Tap(100, 100);
        Game.Frames(1);
        Assert.True(DALPetInfo.IsSleeping());
        Assert.True(Anim(pet).IsName("f03_sleep_00"));
        Assert.True(hs.Lights.activeSelf);
        Assert.Equal(0.5f, hs._light.intensity);
        Assert.Same(hs.Sleep2, hs._source.clip);
        Assert.True(mask.Mask.activeSelf);
        // The sleep particles are only checked after 50 more frames.
        Game.Frames(50);
        Assert.True(zz.ZZForSleepScene.isPlaying);

        // A second tap on the same lamp wakes the pet. After 50 frames the light is back at 0.94
        // and the mask and particles are off.
        EngineHost.Tap(100, 100);
        Game.Frames(50);
        Assert.False(DALPetInfo.IsSleeping());
        Assert.True(Anim(pet).IsName("f03_awake_00"));
        Assert.False(hs.Lights.activeSelf);
        Assert.Equal(0.94f, hs._light.intensity);
        Assert.False(mask.Mask.activeSelf);
        Assert.False(zz.ZZForSleepScene.isPlaying);
    }

    [Fact]
    public void Sleep_AlmostFullSleepDimsLightsButPetStaysAwake()
    {
        // This test uses the constructor's living room.
        var pet = Pet();
        Game.Make<GLIptController>();
        var hs = Light();
        // Adding 19.5 to S_sleep is the near-full case. The lamp tap still dims the lights, yet
        // the pet neither sleeps nor plays the sleep animation.
        Game.Status("S_sleep").AddValue(19.5f);
        Game.Frames(1);
        EngineHost.Tap(100, 100);
        Game.Frames(1);
        Assert.True(hs.Lights.activeSelf);
        Assert.Equal(0.5f, hs._light.intensity);
        Assert.False(DALPetInfo.IsSleeping());
        Assert.False(Anim(pet).IsName("f03_sleep_00"));
    }

    [Fact]
    public void Sleep_OutsideBedroomPetHiddenWhileAsleepBackTwoSecondsAfterWaking()
    {
        Game.Fresh("DiningRoom_Scene");
        // Sleeping is set before the pet and modifier exist, so they see it from their first
        // frame.
        DALPetInfo.SetSleeping(true);
        var pet = Pet();
        var zz = Zz(pet.gameObject, false);
        Game.Frames(1);
        // Outside the bedroom the sleeping pet is moved out of view to (200, -5, 200) while
        // ZZForOtherScene plays.
        Assert.Equal(new Vector3(200, -5, 200), pet.transform.position);
        Assert.True(zz.ZZForOtherScene.isPlaying);

        DALPetInfo.SetSleeping(false);
        Game.Frames(99); // woken seen at frame 50: back at 50/30 + 2 s
        Assert.Equal(new Vector3(200, -5, 200), pet.transform.position);
        // After 119 frames in total since waking, the pet is back at the origin and the particles
        // have stopped.
        Game.Frames(20);
        Assert.Equal(Vector3.zero, pet.transform.position);
        Assert.False(zz.ZZForOtherScene.isPlaying);

        // In the living room, the same set-up leaves the pet where it was placed, (1, 0, 1), while
        // the other-scene particles still play.
        Game.Fresh("LivingRoom_Scene");
        DALPetInfo.SetSleeping(true);
        pet = Pet();
        pet.transform.position = new Vector3(1, 0, 1);
        zz = Zz(pet.gameObject, false);
        Game.Frames(1);
        Assert.Equal(new Vector3(1, 0, 1), pet.transform.position);
        Assert.True(zz.ZZForOtherScene.isPlaying);
    }

    /// <summary>
    /// The pet gets a NavMeshAgent and a Rigidbody because the sofa test checks both. The door
    /// target is at z = 7. The floor sits at screen x = 7 and the sofa at x = 100, both on the
    /// OPenScene layer. The single frame starts everything before the caller taps.
    /// </summary>
    static GirlMove Walker()
    {
        var pet = Pet();
        pet.gameObject.AddComponent<NavMeshAgent>();
        pet.gameObject.AddComponent<Rigidbody>();
        var g = pet.gameObject.AddComponent<GirlMove>();
        g._tobedroom_position = new GameObject("door").transform;
        g._tobedroom_position.position = new Vector3(0, 0, 7);
        g._sofa_position = new GameObject("sofa_pos").transform;
        g._sofa_position.position = new Vector3(-3, 0, 0);
        g._sofa_pet_position = new GameObject("sofa_seat").transform;
        g._sofa_pet_position.position = new Vector3(-3, 1, -1);
        Game.Tappable(new GameObject("floor_1"), "OPenScene", 7, 0);
        Game.Tappable(new GameObject("sofa"), "OPenScene", 100, 0);
        Game.Frames(1);
        return g;
    }

    [Fact]
    public void Walk_TapOnFloorWalksPetToTappedPoint()
    {
        // A floor tap starts the walk animation within one frame. After 90 more frames the pet
        // stands at (7, 0.1, 4.5), idle, and no longer marked as moving.
        var g = Walker();
        EngineHost.Tap(7, 0);
        Game.Frames(1);
        Assert.True(Anim(g).IsName("f01_walk_00"));
        Game.Frames(90);
        Assert.Equal(new Vector3(7, 0.1f, 4.5f), g.transform.position);
        Assert.True(Anim(g).IsName("f01_idle_00"));
        Assert.False(DALPetInfo.IsMoving());
    }

    [Fact]
    public void Walk_TapOnSofaSitsPetThereAndFloorTapGetsItUp()
    {
        // Tapping the sofa seats the pet at the sofa seat point within 60 frames. While seated,
        // its agent is disabled, its body is kinematic and DAL records it as sitting.
        var g = Walker();
        EngineHost.Tap(100, 0);
        Game.Frames(60);
        Assert.Equal(new Vector3(-3, 1, -1), g.transform.position);
        Assert.True(Anim(g).IsName("f02_sit_00"));
        Assert.False(g.GetComponent<NavMeshAgent>().enabled);
        Assert.True(g.GetComponent<Rigidbody>().isKinematic);
        Assert.True(DALPetInfo.IsSitSoFa());

        // A floor tap from the sofa takes 120 frames to arrive. The agent and physics are back on
        // when it does.
        EngineHost.Tap(7, 0);
        Game.Frames(120);
        Assert.Equal(new Vector3(7, 0.1f, 4.5f), g.transform.position);
        Assert.True(g.GetComponent<NavMeshAgent>().enabled);
        Assert.False(g.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void Walk_ToOtherRoomLoadsItOnArrivalOrAtOnceWhenAsleep()
    {
        // Walking to another room keeps the living room for the first 55 frames. The bedroom is
        // active after 65, once the pet has reached the door.
        var g = Walker();
        g.SetGirlToOtherScene("BedRoom_Scene");
        Game.Frames(55);
        Assert.Equal("LivingRoom_Scene", SceneManager.GetActiveScene().name);
        Game.Frames(10);
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);

        Game.Fresh();
        g = Walker();
        // The fade component is named "SleepSceneModifier"; the test gives the object that name
        // because the fade is expected to carry over into the new room.
        var fade = Game.Make<FadeIn>("SleepSceneModifier");
        fade.Cover = Game.Make<UIWidget>("cover");
        fade.Cover.gameObject.SetActive(false);
        var door = Game.Make<SceneChangerBehaviourScript>("door");
        door._SceneName = "BedRoom_Scene";
        Game.Tappable(door.gameObject, "OPenScene", 200, 0, 1);
        // While the pet is asleep, a floor tap leaves it at the origin. A tap on the door then
        // loads the bedroom at once, with no frame stepped in between.
        DALPetInfo.SetSleeping(true);
        EngineHost.Tap(7, 0);
        Game.Frames(1);
        Assert.Equal(Vector3.zero, g.transform.position);
        EngineHost.Tap(200, 0);
        Assert.Equal("BedRoom_Scene", SceneManager.GetActiveScene().name);
        // The fade goes on in the new room, then its cover is gone.
        var cover = GameObject.Find("cover(Clone)").GetComponent<UIWidget>();
        // The cover is looked up by its clone name in the new room. It starts nearly opaque and is
        // still visible after 44 frames. It is destroyed 3 frames later, which Unity's overloaded
        // == reports as null.
        Assert.InRange(cover.alpha, 0.9f, 1f);
        Game.Frames(44);
        Assert.True(cover.alpha > 0);
        Game.Frames(3);
        Assert.True(cover == null);
        Assert.Empty(Object.FindObjectsOfType<UIWidget>());
    }

    [Fact]
    public void Touch_TapsOnPetSpotsAndAudioSpot()
    {
        // Head and body spots are parented to the pet, while the radio stands on its own. This
        // lets the test tell pet touches from a plain audio spot.
        var pet = Pet();
        Game.Make<GLIptController>();
        Spot<TouchSpot>("head", 100).transform.parent = pet.transform;
        Spot<TouchSpot>("body", 200).transform.parent = pet.transform;
        var radio = Spot<AudioHotSpot>("radio", 300);
        radio.AudioNames = new[] { "c/touch_head_001" };
        Game.Frames(1);

        // A head tap raises S_happy from 80 to 85. It plays the head-touch animation and the voice
        // clip that ResourceMgr returns for the id. The pet is idle again 1.1 s later.
        EngineHost.Tap(100, 100);
        Assert.Equal(85, Game.Status("S_happy").GetValue());
        Assert.True(Anim(pet).IsName("f04_touch_head"));
        var voice = pet.GetComponent<AudioSource>();
        Assert.Same(ResourceMgr.GetAudioById("c/touch_head_001"), voice.clip);
        Assert.True(voice.isPlaying);
        EngineHost.Run(1.1f);
        Assert.True(Anim(pet).IsName("f01_idle_00"));

        // A body tap adds another 5 happiness (85 → 90), sets S_clean to 78 and plays the
        // body-touch animation.
        EngineHost.Tap(200, 100);
        Assert.Equal(90, Game.Status("S_happy").GetValue());
        Assert.Equal(78, Game.Status("S_clean").GetValue());
        Assert.True(Anim(pet).IsName("f04_touch_body"));

        // The radio's clip is reported as done within 10 frames.
        EngineHost.Tap(300, 100);
        Assert.True(radio.GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioHotSpot.IsAnyHotSpotPlaying());
        Game.Frames(10);
        Assert.False(AudioHotSpot.IsAnyHotSpotPlaying());
        Assert.Empty(EngineHost.Exceptions);
    }

    [Fact]
    public void Touch_TapOverUiOrDragIsNoTap()
    {
        // The UI collider sits at z = 1, in front of the head spot at z = 5, on the same point.
        // That first tap must not reach the spot.
        Pet();
        Game.Make<GLIptController>();
        Spot<TouchSpot>("head", 100);
        var ui = Game.Tappable(new GameObject("button"), "UI", 100, 100, 1);
        Game.Frames(1);
        EngineHost.Tap(100, 100);
        // With the UI collider off, a touch that begins at x = 74 and ends at x = 100 is 26 units
        // apart. It counts as a drag, not a tap, so S_happy stays at 80. Only the plain tap
        // afterwards raises it to 85.
        ui.enabled = false;
        EngineHost.SetTouches(new Touch { position = new Vector2(74, 100), phase = TouchPhase.Began });
        Game.Frames(1);
        EngineHost.SetTouches(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Ended });
        Game.Frames(1);
        Assert.Equal(80, Game.Status("S_happy").GetValue());
        EngineHost.Tap(100, 100);
        Assert.Equal(85, Game.Status("S_happy").GetValue());
    }

    [Fact]
    public void Touch_SecondAudioSpotOfSameNameStopsFirst()
    {
        // Both spots share the name "radio". Starting the second one stops the first, yet some
        // spot is still reported as playing.
        var a = Spot<AudioHotSpot>("radio", 100);
        var b = Spot<AudioHotSpot>("radio", 200);
        a.AudioNames = b.AudioNames = new[] { "c/touch_head_001" };
        Game.Make<GLIptController>();
        Game.Frames(1);
        EngineHost.Tap(100, 100);
        Assert.True(AudioHotSpot.IsAnyHotSpotPlaying());
        EngineHost.Tap(200, 100);
        Assert.False(a.GetComponent<AudioSource>().isPlaying);
        Assert.True(b.GetComponent<AudioSource>().isPlaying);
        Assert.True(AudioHotSpot.IsAnyHotSpotPlaying());
    }

    /// <summary>
    /// The Animator comes back through out so the test can read and set the dancer's state
    /// directly.
    /// </summary>
    static DanceControl Dance(out Animator ani)
    {
        var dc = Game.Make<DanceControl>();
        var girl = Game.Make<DanceGirl>();
        ani = girl._dancegirl = Game.Make<Animator>("dancegirl");
        girl._top = new GameObject("top");
        return dc;
    }

    [Fact]
    public void Dance_StatesDriveGirlAnimationsMissReplaysAndDirtHidden()
    {
        // S_clean is lowered by 70 so the dirt setter has mud to show. The dirt is visible after 3
        // frames, then hidden and its setter disabled after a further 0.2 s.
        Game.Status("S_clean").SubValue(70);
        var dc = Dance(out Animator ani);
        var dirt = Game.Make<DirtSetter>("dirt", GameObject.Find("top"));
        dirt.Dirt = new GameObject("mud");
        Game.Frames(3);
        Assert.True(dirt.Dirt.activeSelf);
        Assert.True(Anim(ani).IsName("DanceBegin"));
        EngineHost.Run(0.2f);
        Assert.False(dirt.Dirt.activeSelf);
        Assert.False(dirt.enabled);

        EngineHost.Run(3f); // 3.3 s: DanceReady since 2.03, its trigger at 3.53
        Assert.Equal(DanceControl.DanceState.DanceReady, dc.GetCurrentState());
        Assert.True(Anim(ani).IsName("DanceBegin"));
        EngineHost.Run(0.5f);
        Assert.True(Anim(ani).IsName("DanceReady"));
        EngineHost.Run(1.5f); // 5.3 s: Dance since 5.03
        Assert.True(Anim(ani).IsName("Dance1"));
        EngineHost.Run(1f); // replayed from the start at 6.03
        Assert.True(Anim(ani).IsName("Dance1"));
        Assert.InRange(Anim(ani).normalizedTime, 0.2f, 0.35f);

        // Records the clip's position before a miss. After the 1.1 s Miss the dance resumes within
        // 0.15 of where it stood.
        float at = Anim(ani).normalizedTime;
        Object.FindObjectOfType<DanceGirl>().PlayMiss();
        Assert.True(Anim(ani).IsName("Miss"));
        EngineHost.Run(1.1f);
        Assert.True(Anim(ani).IsName("Dance1"));
        Assert.InRange(Anim(ani).normalizedTime, at, at + 0.15f);
        // A miss after more than one pass of the looping clip replays from within the pass.
        ani.Play("Dance1", 0, 1.4f);
        Object.FindObjectOfType<DanceGirl>().PlayMiss();
        EngineHost.Run(1.1f);
        Assert.True(Anim(ani).IsName("Dance1"));
        Assert.InRange(Anim(ani).normalizedTime, 0.4f, 0.55f);

        // At 35.2 s the girl plays Win. Three seconds later the state is DanceEnd, and
        // DanceEndReady holds for another 60 frames.
        EngineHost.Run(26.7f); // 35.2 s
        Assert.True(Anim(ani).IsName("Win"));
        EngineHost.Run(3f);
        Assert.Equal(DanceControl.DanceState.DanceEnd, dc.GetCurrentState());
        Assert.True(Anim(ani).IsName("DanceEndReady"));
        Game.Frames(60);
        Assert.True(Anim(ani).IsName("DanceEndReady"));
    }
}
