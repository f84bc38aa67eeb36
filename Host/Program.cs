// The start: does Unity's part for the game's scripts and no more.
// dotnet run --project Host -- [--server URL] [--frames N]
// URL: --server, else env GAME_SERVER_URL, else http://127.0.0.1:8080/. Loads "title" and runs frames (30 a second)
// until Application.Quit or N frames. Standard input stands in for the touch screen: click PATH, type PATH TEXT, back, tree,
// quit (PATH: an object's last names, Parent/Child, each NAME or NAME[N], the Nth active sibling of that name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8080/";
int frames = int.MaxValue;
for (int i = 0; i + 1 < args.Length; i += 2)
{
	if (args[i] == "--server") server = args[i + 1];
	else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
}

Scenes.Register(server);
new Thread(() =>
{
	string line;
	while ((line = Console.ReadLine()) != null)
	{
		string command = line.Trim();
		Engine.Post(() => Touch(command));
	}
}) { IsBackground = true }.Start();

SceneManager.LoadSceneAsync("title");
Engine.Run(frames, () => { Thread.Sleep((int)(Engine.Step * 1000)); return false; });

static void Touch(string command)
{
	if (command.StartsWith("click "))
	{
		if (!Engine.Tap(command.Substring(6).Trim())) Console.WriteLine("no active object " + command.Substring(6).Trim());
	}
	else if (command.StartsWith("type "))
	{
		string[] input = command.Substring(5).Trim().Split(' ', 2);
		if (!Engine.TypeText(input[0], input.Length > 1 ? input[1] : "")) Console.WriteLine("no active input " + input[0]);
	}
	else if (command == "back") Engine.KeyUp(KeyCode.Escape);
	else if (command == "tree") Console.Write(Engine.Tree());
	else if (command == "quit") Application.Quit();
}

// The scenes' root objects, the components the scripts expect on named objects, and the settings the scenes hold.
public static class Scenes
{
	public static void Register(string serverUrl)
	{
		Engine.ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
		Engine.RegisterScene("title", () =>
		{
			Engine.SceneObject("TitleManager", typeof(UIRoot), typeof(TitleManager)).GetComponent<TitleManager>().RootURL = serverUrl;
		});
		Engine.RegisterScene("lobby", () =>
		{
			Engine.SceneObject("LobbyManager", typeof(LobbyManager));
			Engine.SceneObject("LobbyGUIManager", typeof(LobbyGUIManager));
			Engine.SceneObject("SoundManager", typeof(SoundManager)).GetComponent<SoundManager>().listMainBGM = new List<string> { "Sound/BGM/BGM_1" };
		});
		Engine.RegisterScene("main", () =>
		{
			Engine.SceneObject("InGameManager", typeof(InGameManager)).transform.Find("Mode/WebSocket").gameObject.AddComponent<ModeWebSocket>();
			Engine.SceneObject("GameGUIManager", typeof(GameGUIManager));
			Engine.SceneObject("GameNotificationManager", typeof(GameNotificationManager));
			Engine.SceneObject("ActorManager", typeof(ActorManager)).GetComponent<ActorManager>().m_sActorFolderName = "Actor";
		});
	}
}
