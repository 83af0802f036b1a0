// The start: does the engine's part for the game's first scene. It builds the objects the boot scene
// holds, runs frames through the engine stand-in, and turns each line typed on standard input into a
// command of the debug console (Test_DAL's text field and its "run" button), printing the answer.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        EngineHost.Reset("Loading_Scene");

        // Test_DAL's object comes first, so its answer is the first label drawn each frame.
        new GameObject("Test_DAL").AddComponent<Test_DAL>();
        GameObject boot = new GameObject("InitController");
        boot.AddComponent<InitController>();
        boot.AddComponent<StatusController>();
        boot.AddComponent<OnScreenLogger>();
        GameObject loading = new GameObject("LoadingGameScene");
        LoadingGameScene loader = loading.AddComponent<LoadingGameScene>();
        loader.mLoadingProgressBar = new GameObject("ProgressBar").AddComponent<UISlider>();
        // Every room holds a SaveGameInfor, which records the room for the next start.
        foreach (string room in new[] { "LivingRoom_Scene", "DiningRoom_Scene", "BedRoom_Scene", "CleanRoom_Scene", "CloakRoom_Scene", "MakeUpRoom_Scene" })
            EngineHost.RegisterScene(room, () => new GameObject("SaveGameInfor").AddComponent<SaveGameInfor>());

        // The loading bar runs to 1 before the saved scene, or the living room, opens.
        for (int i = 0; i < 300 && SceneManager.GetActiveScene().name == "Loading_Scene"; i++)
        {
            EngineHost.Step();
        }
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        Console.WriteLine("Type a console command (help lists them); end the input to quit.");

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            EngineHost.TypeText(line);
            EngineHost.PressButton("run");
            EngineHost.Step();
            Console.WriteLine("> " + (EngineHost.Labels.Count > 0 ? EngineHost.Labels[0] : string.Empty));
            EngineHost.Step();
        }
        // The player leaves with the back key (Escape) for a frame; then the engine quits.
        EngineHost.HeldKeys.Add(KeyCode.Escape);
        EngineHost.Step();
        EngineHost.SendToAll("OnApplicationQuit");
    }
}
