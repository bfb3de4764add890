/*
 * Runs the example from standard input: it picks the save file, registers the scenes, loads
 * Splash, and then reads commands until input ends or quit is typed. Each command is echoed, split
 * into a word and an argument, and turned into one of these: a button press, a time advance
 * through EngineLoop.Run, a player death, a reachability change, or a printout of the UI tree.
 */
using System;
using System.Globalization;
using DraraTra;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DraraTraExample
{
	/// <summary>
	/// The host: plays Unity's part (scenes, input, screen) for the example game. It loads Splash and
	/// reads one command a line: click NAME, wait SECONDS, die, online, offline, show, quit.
	/// </summary>
	public static class Program
	{
		public static void Main(string[] args)
		{
			// The environment variable must be read before Register and LoadScene, since the
			// Splash builder copies saveFile when it runs.
			ExampleScenes.saveFile = Environment.GetEnvironmentVariable("DRARATRA_SAVE_FILE") ?? ExampleScenes.saveFile;
			ExampleScenes.Register();
			SceneManager.LoadScene("Splash");

			string line;
			while ((line = Console.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0)
					continue;
				Console.WriteLine("> " + line);
				// The line splits into at most two parts: "click Play" gives click and Play, and
				// everything after the first space stays in the argument.
				string[] words = line.Split(' ', 2);
				string argument = words.Length > 1 ? words[1].Trim() : "";
				switch (words[0])
				{
				case "click":
					Click(argument);
					break;
				case "wait":
					float seconds;
					// The invariant culture lets "0.5" parse with a dot on every locale.
					if (float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
						EngineLoop.Run(seconds);
					else
						Console.WriteLine("wait takes a number of seconds");
					break;
				case "die":
					Die();
					break;
				case "online":
					Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
					break;
				case "offline":
					Application.internetReachability = NetworkReachability.NotReachable;
					break;
				case "show":
					Show();
					break;
				case "quit":
					return;
				default:
					Console.WriteLine("commands: click NAME, wait SECONDS, die, online, offline, show, quit");
					break;
				}
			}
		}

		/// <summary>Presses the button of that name on screen, as a touch would.</summary>
		public static void Click(string name)
		{
			// The first button found with the name is pressed. Names such as Play, Menu and Music
			// occur on several panels, so the order FindObjectsOfType returns decides between
			// them.
			foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
			{
				if (button.gameObject.name != name)
					continue;
				if (button.interactable)
					button.onClick.Invoke();
				else
					Console.WriteLine(name + " can't be pressed now");
				return;
			}
			Console.WriteLine("no button " + name + " on screen");
		}

		public static void Die()
		{
			RRGameStepController gameStepController = UnityEngine.Object.FindObjectOfType<RRGameStepController>();
			// The controller exists only after MainScene is built, so a death typed during Splash
			// is refused.
			if (gameStepController != null)
				gameStepController.OnPlayerDeath();
			else
				Console.WriteLine("the game has not started yet");
		}

		/// <summary>Prints what is on screen: the active UI objects with their texts.</summary>
		public static void Show()
		{
			UIController uiController = UnityEngine.Object.FindObjectOfType<UIController>();
			Console.WriteLine("screen (" + (uiController != null ? uiController.uiGameState.ToString() : "Splashscreen") + "):");
			foreach (RectTransform rect in UnityEngine.Object.FindObjectsOfType<RectTransform>())
			{
				string indent = "";
				// Two spaces per ancestor show the nesting: a button in MainUI under the UI root
				// is indented four spaces.
				for (Transform t = rect.parent; t != null; t = t.parent)
					indent += "  ";
				GameObject go = rect.gameObject;
				Text text = go.GetComponent<Text>();
				Button button = go.GetComponent<Button>();
				Image image = go.GetComponent<Image>();
				if (text != null)
					Console.WriteLine(indent + go.name + ": \"" + text.text + "\"");
				else if (button != null)
					Console.WriteLine(indent + "[" + go.name + "]" + (image.sprite != null ? " " + image.sprite.name : "") + (button.interactable ? "" : " (disabled)"));
				else if (image != null)
					Console.WriteLine(indent + go.name + " (alpha " + image.color.a.ToString("0.00", CultureInfo.InvariantCulture) + ")");
				else
					Console.WriteLine(indent + go.name);
			}
		}
	}
}
