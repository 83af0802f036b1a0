using System;
using System.IO;
using DAL;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' engine side: one save folder for the run (the data layer fixes its paths once), and a
/// fresh game before each test, with the first-run saves and an empty world.
/// </summary>
public static class Game
{
    public static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "pet-tests-" + Environment.ProcessId);

    static Game()
    {
        EngineHost.PersistentDataPath = SaveDir;
        // The tables InitController loads at boot.
        GLAniController.Init();
        TouchSpot.Init();
    }

    public static void Fresh(string scene = "LivingRoom_Scene")
    {
        while (!SceneChangerBehaviourScript.IsSceneHistroyEmpty()) SceneChangerBehaviourScript.Back();
        EngineHost.Reset(scene);
        foreach (string f in Directory.GetFiles(Application.persistentDataPath)) File.Delete(f);
        string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        File.WriteAllText(Path.Combine(SaveDir, "talkingfriend"), "{\"PetName\":\"\",\"UseMusic\":true,\"UseSound\":true,\"UseMessage\":false,"
            + "\"GameStartTime\":\"" + now + "\",\"LastGameQuitTime\":\"" + now + "\",\"currentScene\":\"\",\"isSleeping\":false}");
        File.WriteAllText(Path.Combine(SaveDir, "pe"), "{\"coinCount\":0,\"coinCountTotal\":0,\"diamondCount\":0,\"diamondCountTotal\":0,\"isDoubleCoin\":false,"
            + "\"expOfLevel\":0.0,\"expOfGrade\":0.0,\"currentLevel\":0,\"currentGradeId\":\"\",\"expAccelerator\":0}");
        DALPetInfo.ReLoad();
        DALPetExp.ReLoad();
        DALPetStatus.ReLoad();
        DALPetItem.ReLoad();
        DALItemType.ReLoad();
        DALEvent.ReLoad();
        DALPetInfo.LastGameHours = DALPetInfo.TotalGameHours = 0.1f;
        DALPetInfo.CanListen = false;
        DALPetInfo.CurrentPage = string.Empty;
        DALPetInfo.SetMoving(false);
        DALPetInfo.SetSitSoFa(false);
        DALPetInfo.SetIsToOtherScene(false);
        Commondata.interstitial_count = 0;
        Commondata.interstitial_max_count = 2;
        UplevelController.NewLevelUp = false;
    }

    /// <summary>A new object holding a new component of type T.</summary>
    public static T Make<T>(string name = null, GameObject parent = null) where T : Component
    {
        GameObject go = new GameObject(name ?? typeof(T).Name);
        if (parent != null) go.transform.parent = parent.transform;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A box collider on a layer, one unit deep at a screen point: a tap there hits it.</summary>
    public static BoxCollider Tappable(GameObject go, string layer, float x, float y, float z = 5)
    {
        go.layer = LayerMask.NameToLayer(layer);
        go.transform.position = new Vector3(x, y, z);
        BoxCollider box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        box.size = new Vector3(40, 40, 1);
        return box;
    }

    public static DALPetStatus Status(string id) { return DALPetStatus.GetObjById(id); }

    /// <summary>Frames, then no script may have thrown.</summary>
    public static void Frames(int n = 1)
    {
        EngineHost.Steps(n);
        Assert.Empty(EngineHost.Exceptions);
    }
}
