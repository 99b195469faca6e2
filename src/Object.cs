using UnityEngine;

// A kitchen object the player takes from: refrigerator, oven, sink, medkit or trash.
public class Object : MonoBehaviour
{
    // the oven or sink has nothing to give yet
    public bool not_ready;

    // what this object hands the player: Player.BEER, COOKIE, DISH_CLEAN, BANDAGE or EMPTY
    public int item;

    public void Interact()
    {
        Player player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        player.holding_what = item;

        // Player sets GotBeer and Bandaid itself
        if (item == Player.COOKIE)
        {
            player.GotCookie();
        }
        if (item == Player.DISH_CLEAN)
        {
            player.HaveClean();
        }
    }

    public void OpenAnimationTrue()
    {
        GetComponent<Animator>().SetBool("Open", true);
    }

    public void OpenAnimationFalse()
    {
        GetComponent<Animator>().SetBool("Open", false);
    }

    // the trash can's own animation
    public void TrashAnPlay()
    {
        GetComponent<Animator>().SetTrigger("Trash");
    }
}
