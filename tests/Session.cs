/*
 * Base for xUnit tests that send typed commands to a Host and read scene state: object text,
 * player prefs, the game controller and the player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a new run of the example's host and types its commands.
public abstract class Session
{
    protected Host host = new Host();

    /// <summary>
    /// Runs the commands in order and joins their outputs into one string.
    /// </summary>
    protected string Run(params string[] commands) => string.Concat(commands.Select(host.Run));

    protected static GameObject Named(string name) => Host.Named(name);

    /// <summary>
    /// Reads a TextMesh's text first, falling back to a UI Text.
    /// </summary>
    protected static string Text(string name) => Named(name).GetComponent<TextMesh>()?.text ?? Named(name).GetComponent<Text>().text;

    protected static int Pref(string key) => PlayerPrefs.GetInt(key);

    protected static GameController Game => Named("GameController").GetComponent<GameController>();

    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
}
