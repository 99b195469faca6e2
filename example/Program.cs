// Does Unity's part: builds the kitchen scene and runs it frame by frame from typed keys.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Object here is the game's kitchen class, declared in the global namespace, which C# searches
/// before the System namespace imported above.
/// </summary>
public static class Program
{
    // The scene with the values its inspector would hold; returns the player.
    public static Player BuildScene()
    {
        // Clears the host's objects, waiting coroutines, clock, held keys and quit flag, so every
        // call builds a fresh scene from nothing.
        Host.Reset();
        GameObject player_object = new GameObject("Player");
        Player player = player_object.AddComponent<Player>();
        player.speed = 5;
        player.holding_what = Player.EMPTY;
        player_object.AddComponent<Animator>();
        player_object.AddComponent<AudioSource>();
        player_object.AddComponent<BoxCollider>();

        new GameObject("Start").AddComponent<SpriteRenderer>();
        new GameObject("Title").AddComponent<SpriteRenderer>();
        new GameObject("Cutscene").AddComponent<SpriteRenderer>().enabled = false;
        new GameObject("Spawner").AddComponent<NPCSpawn>().enabled = false;

        // The presents sit left of the kitchen at x -20, -15 and -10 with collider and sprite off,
        // so the player can neither touch nor see them until something enables them.
        foreach (var (tag, x) in new[] { ("Present", -20f), ("Present1", -15f), ("Present2", -10f) })
        {
            GameObject present = new GameObject(tag);
            present.transform.position = new Vector3(x, 0, 0);
            present.AddComponent<BoxCollider>().enabled = false;
            present.AddComponent<SpriteRenderer>().enabled = false;
        }

        // The kitchen objects stand 5 units apart. With unit collider sizes the player touches one
        // only while strictly within 1 unit of its x, e.g. between 4 and 6 for the refrigerator at
        // 5.
        foreach (var (tag, x, item) in new[] { ("Trash", -5f, Player.EMPTY), ("Refrigerator", 5f, Player.BEER),
            ("Oven", 10f, Player.COOKIE), ("Sink", 15f, Player.DISH_CLEAN), ("MedKit", 20f, Player.BANDAGE) })
        {
            GameObject kitchen_object = new GameObject(tag);
            kitchen_object.transform.position = new Vector3(x, 0, 0);
            kitchen_object.AddComponent<BoxCollider>();
            kitchen_object.AddComponent<Animator>();
            kitchen_object.AddComponent<Object>().item = item;
        }
        return player;
    }

    // Each line: the keys held (KeyCode names) and an optional frame count, e.g. "D 30".
    public static void Main()
    {
        Player player = BuildScene();
        string line;
        while (!Application.quit_called && (line = Console.ReadLine()) != null)
        {
            // Example: "D 30" splits into D and 30, and the trailing 30 becomes the frame count,
            // leaving D held for 30 frames. A blank line runs one frame with no key held, and a
            // word that is no KeyCode name makes Enum.Parse throw.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            int frames = 1;
            if (words.Length > 0 && int.TryParse(words[^1], out int count))
            {
                frames = count;
                words = words[..^1];
            }
            KeyCode[] keys = words.Select(w => Enum.Parse<KeyCode>(w, true)).ToArray();
            // Checking the flag per frame drops the rest of a line's frames once a frame sets
            // quit_called.
            for (int i = 0; i < frames && !Application.quit_called; i++)
            {
                Host.Frame(keys);
            }
            Console.WriteLine(Describe(player));
        }
    }

    private static string Describe(Player player)
    {
        Animator animator = player.GetComponent<Animator>();
        NPCSpawn spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<NPCSpawn>();
        // Lists every animator integer but only the bools that are true.
        var values = animator.ints.Select(p => p.Key + "=" + p.Value).Concat(animator.bools.Where(p => p.Value).Select(p => p.Key));
        var open = Host.objects.Where(o => o.GetComponent<Object>() != null && o.GetComponent<Animator>().GetBool("Open")).Select(o => o.tag);
        // The ?. turns an object without a SpriteRenderer into null, which the comparison with
        // true counts as hidden.
        var shown = Host.objects.Where(o => o.GetComponent<SpriteRenderer>()?.enabled == true).Select(o => o.tag);
        return $"x={player.transform.position.x:0.00} holding={player.holding_what} animator: {string.Join(" ", values)}"
            + $" | open: {string.Join(" ", open)} | shown: {string.Join(" ", shown)}"
            + $" | spawner: {(spawner.enabled ? "on" : "off")} stage_change={spawner.stage_change}"
            + $" | sound: {player.GetComponent<AudioSource>().play_count}";
    }
}
