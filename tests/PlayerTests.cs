using UnityEngine;
using Xunit;

// Each test builds the example's scene and runs it a frame at a time, as the example does.
[Collection("scene")]
public class PlayerTests
{
    private Player player = Program.BuildScene();

    private static void Frames(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame(keys);
        }
    }

    private static bool Shown(string tag) => GameObject.FindGameObjectWithTag(tag).GetComponent<SpriteRenderer>().enabled;

    [Fact]
    public void SpaceOnTheStartScreenStartsARun()
    {
        Frames(1, KeyCode.Space);
        NPCSpawn spawner = GameObject.FindGameObjectWithTag("Spawner").GetComponent<NPCSpawn>();
        Assert.False(Shown("Start") || Shown("Title") || Shown("Cutscene"));
        Assert.True(spawner.enabled);
        Assert.Equal(0, spawner.stage_change);
        Assert.True(Shown("Present") && Shown("Present1") && Shown("Present2"));
        Assert.True(GameObject.FindGameObjectWithTag("Present2").GetComponent<BoxCollider>().enabled);
    }
}
