using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The web sign-in scene as the program reaches it from the start: policy check, web login and
// auth, against web servers of this machine.
public class SignInTests
{
	private const int MAX_FRAMES = 60 * 60;
	private const string POLICY_VERSION = "/cdn/oeg/jp/rel/0001/Android/web/version.txt";
	private const string OPEN_BROWSER = "/www/ignition/openbrowser/";
	private const string WEB_LOGIN_DONE = "{\"is_open_browser\":false,\"open_browser_parameter\":\"\"}";

	// The web servers the client names, on 127.0.0.1 (a plain socket: nothing is looked up): an
	// answer for each path, every path asked kept.
	private sealed class LocalWeb : IDisposable
	{
		private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		private readonly Dictionary<string, string> answers = new Dictionary<string, string>();
		private readonly List<string> asked = new List<string>();

		public LocalWeb()
		{
			listener.Start();
			string root = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
			new Thread(serve) { IsBackground = true }.Start();
			ApplicationSettings.WebDomain = root + "www";
			ApplicationSettings.CdnDomain = root + "cdn";
			ApplicationSettings.AuthDomain = root + "auth";
			Answer("/cdn/oeg/jp/rel/0001/Android/web/appversion.txt", Application.version);
			Answer("/www/ignition/gamemaintenance", "{\"is_game_maintenance\":false}");
		}

		public void Answer(string _path, string _body)
		{
			lock (answers) answers[_path] = _body;
		}

		public int Asked(string _path)
		{
			lock (asked) return asked.FindAll(_p => _p == _path).Count;
		}

		// One request a connection: the request line, the headers, the body read to its length.
		private void serve()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				using (client)
				using (NetworkStream stream = client.GetStream())
				{
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string path = reader.ReadLine().Split(' ')[1];
					int length = 0;
					for (string line = reader.ReadLine(); !string.IsNullOrEmpty(line); line = reader.ReadLine())
					{
						if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(line.Substring(15));
					}
					for (char[] body = new char[Math.Max(length, 1)]; length > 0; ) length -= reader.Read(body, 0, length);
					string answer;
					lock (asked) asked.Add(path);
					lock (answers) answers.TryGetValue(path, out answer);
					byte[] bytes = Encoding.UTF8.GetBytes(answer ?? string.Empty);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (answer == null ? "404 Not Found" : "200 OK") + "\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(bytes, 0, bytes.Length);
				}
			}
		}

		public void Dispose()
		{
			listener.Stop();
			GeoHost.PointWebAt(GeoHost.DefaultWebRoot);
		}
	}

	private Text message;
	private GameObject[] message_buttons;
	private GameObject canvas;

	// The policy box prefab (editor-made) with the fields the editor fills, held where
	// UIMessageBoxUserPolicyManager finds it.
	private static void build_policy_box(GameObject _canvas)
	{
		GameObject prefab = new GameObject("UserPolicyBox");
		prefab.SetActive(false);
		UIMessageBoxUserPolicyRoot root = prefab.AddComponent<UIMessageBoxUserPolicyRoot>();
		EditorUi.Set(root, "text_title", EditorUi.Child(prefab, "title", typeof(Text)).GetComponent<Text>());
		EditorUi.Set(root, "text_message", EditorUi.Child(prefab, "message", typeof(Text)).GetComponent<Text>());
		foreach (string name in new[] { "jump_url", "agree_user_policy", "disagree_user_policy" })
		{
			GameObject button = EditorUi.Child(prefab, name, typeof(Image), typeof(CommonButton));
			EditorUi.Set(root, "button_" + name, button.GetComponent<CommonButton>());
			EditorUi.Set(root, "text_button_" + name, EditorUi.Child(button, "Text", typeof(Text)).GetComponent<Text>());
		}
		UIMessageBoxUserPolicy holder = _canvas.transform.Find("MessageBoxUserPolicy").gameObject.AddComponent<UIMessageBoxUserPolicy>();
		EditorUi.Set(holder, "prefab", prefab);
		EditorUi.Set(holder, "transform_parent", holder.transform);
	}

	// A scene is made in the engine's editor and not held in the repo (LoadSceneAsync answers as for
	// a scene missing from the build), so the test ends its load as the engine does, through the
	// loader's callback, once _scene_objects has made the scene's objects.
	private static void end_scene_load(Action _scene_objects = null)
	{
		for (int i = 0; i < MAX_FRAMES && UnityEngine.Object.FindObjectOfType<KickLoadLevelAS>() == null; i++) EngineHost.Frame();
		KickLoadLevelAS loader = UnityEngine.Object.FindObjectOfType<KickLoadLevelAS>();
		_scene_objects?.Invoke();
		((KickLoadLevelASCallback)typeof(KickLoadLevelAS).GetField("callback", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(loader))(true);
		UnityEngine.Object.Destroy(loader.gameObject);
	}

	// The start, up to the WebLogin scene loaded.
	private SceneManager start()
	{
		EngineHost.Reset();
		canvas = EditorUi.BuildCanvas(_canvas => { message_buttons = EditorUi.MessageBox(_canvas, out message); build_policy_box(_canvas); });
		GeoHost.CreateFirstScene();
		end_scene_load();
		return SingletonMonoBehaviour<SceneManager>.Instance;
	}

	// The Title scene's objects the title looks up, bare; its version text handed back.
	private static Text title_scene()
	{
		GameObject title = new GameObject("Title", typeof(RectTransform));
		foreach (string part in new[] { "TitleBackGround", "TitleLogo", "TitleUserId", "TitleIconZalviDor" }) EditorUi.Child(title, part, typeof(RectTransform));
		GameObject start = EditorUi.Child(title, "TitleStart", typeof(RectTransform), typeof(Button));
		EditorUi.Child(EditorUi.Child(start, "ButtonCaster", typeof(RectTransform)), "TitleStartText", typeof(RectTransform), typeof(Text), typeof(Outline));
		EditorUi.Child(title, "TitleIconMigration", typeof(RectTransform), typeof(Button));
		EditorUi.Child(EditorUi.Child(title, "TitleCopyRight", typeof(RectTransform)), "TitleCopyRightText", typeof(RectTransform), typeof(Text));
		return EditorUi.Child(EditorUi.Child(title, "TitleVersion", typeof(RectTransform)), "TitleVersionText", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
	}

	private static void run_until(Func<bool> _done)
	{
		for (int i = 0; i < MAX_FRAMES && !_done(); i++) EngineHost.Frame();
		Assert.True(_done());
	}

	// An auth error reaches its message (the code the auth server gave) after a web login that
	// opened no page; once the message is closed the flow starts again from its first task.
	[Fact]
	public void SignIn_AuthErrorShowsItsMessageAndTheFlowStartsAgainOnceClosed()
	{
		using (LocalWeb web = new LocalWeb())
		{
			SceneManager scenes = start();
			web.Answer(POLICY_VERSION, Singleton<PlayerPrefsManager>.Instance.GetUserPolicyVersion().ToString());
			web.Answer(OPEN_BROWSER, WEB_LOGIN_DONE);
			web.Answer("/auth/create", "{\"error_code\":\"E42\"}");
			web.Answer("/auth/login", "{\"error_code\":\"E42\"}");

			run_until(() => MessageBoxManager.Instance.isAwake);
			Assert.True(scenes.isCurrentScene(Scenes.WebLogin));
			Assert.EndsWith("E42", message.text);
			Assert.Equal(1, web.Asked(OPEN_BROWSER));
			Assert.False(SingletonMonoBehaviour<UIWebViewManager>.Instance.IsOpen());

			EditorUi.Press(message_buttons[0]);
			run_until(() => web.Asked(OPEN_BROWSER) == 2 && MessageBoxManager.Instance.isAwake);
			Assert.Equal(2, web.Asked(POLICY_VERSION));
			Assert.Equal(Scenes.Invalid, StartTests.picked_scene(scenes));
		}
	}

	// A policy version newer than the saved one asks for agreement before the web login; agreeing
	// saves it and the flow goes on to Title, with no page open after the web login. The title
	// shows this program's version in its version text.
	[Fact]
	public void PolicyCheck_AsksForAgreementToANewerVersionAndGoesOnOnceAgreed()
	{
		using (LocalWeb web = new LocalWeb())
		{
			SceneManager scenes = start();
			float newer = Singleton<PlayerPrefsManager>.Instance.GetUserPolicyVersion() + 1.5f;
			web.Answer(POLICY_VERSION, newer.ToString());
			web.Answer(OPEN_BROWSER, WEB_LOGIN_DONE);
			web.Answer("/auth/create", "{\"passcode\":\"0123456789abcdef\"}");
			web.Answer("/auth/login", "{\"token\":\"T1\"}");

			UIMessageBoxUserPolicyManager policy = SingletonMonoBehaviour<UIMessageBoxUserPolicyManager>.Instance;
			run_until(() => policy.IsOpen());
			Assert.Equal(1, web.Asked(POLICY_VERSION));
			EngineHost.Frames(30);
			Assert.Equal(0, web.Asked(OPEN_BROWSER));

			EditorUi.Press(canvas.transform.Find("MessageBoxUserPolicy/UserPolicyBox(Clone)/agree_user_policy").gameObject);
			run_until(() => StartTests.picked_scene(scenes) == Scenes.Title);
			Assert.False(policy.IsOpen());
			Assert.Equal(newer, Singleton<PlayerPrefsManager>.Instance.GetUserPolicyVersion());
			Assert.Equal("T1", SingletonMonoBehaviour<AuthManager>.Instance.GarnorexToken);
			Assert.False(SingletonMonoBehaviour<UIWebViewManager>.Instance.IsOpen());

			Text version = null;
			end_scene_load(() => version = title_scene());
			run_until(() => version.text.Contains(Application.version));
		}
	}

	// A policy version the server answers empty stops the flow at the policy check's error
	// message, before the web login.
	[Fact]
	public void PolicyCheck_EmptyVersionShowsTheErrorMessage()
	{
		using (LocalWeb web = new LocalWeb())
		{
			SceneManager scenes = start();
			web.Answer(POLICY_VERSION, "");
			web.Answer(OPEN_BROWSER, WEB_LOGIN_DONE);

			run_until(() => MessageBoxManager.Instance.isAwake);
			Assert.Equal(Singleton<TextDataManager>.Instance.GetErrorText(WordsAndText.ErrorTextID.UserPolicyVersionError), message.text);
			Assert.Equal(0, web.Asked(OPEN_BROWSER));
			Assert.Equal(Scenes.Invalid, StartTests.picked_scene(scenes));
		}
	}
}
