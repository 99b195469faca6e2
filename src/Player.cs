/*
 * Drives the player in a side-scrolling scene. Each frame, Update reads the left and right keys,
 * moves the player along x within -25 to 25 and sets the Animator's Movement value. It also runs
 * the start screen, which shows a cutscene once and, on Space, resets the player, enables the
 * spawner and shows the presents. While the player stands in a trigger, Space interacts with
 * tagged stations through their Object component and starts PickUp, which stops movement until the
 * animation ends. Other scripts call the public methods to set the Animator's carried-item flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Units per second; Update multiplies it by Time.deltaTime, so movement does not depend on
    /// frame rate.
    /// </summary>
    public float speed;

    //what the player is holding
    public int holding_what; 

    private bool running;
    private Animator animator;

    public bool firstaid; // firstaid trigger
    public int present_num;
    
    /// <summary>
    /// Recorded in Start and restored when Space leaves the start screen.
    /// </summary>
    private Vector3 player_start;

    /// <summary>
    /// Set by OnTriggerStay before PickUp starts. PickUp reads it before and after its wait to
    /// choose and then end the washing animation, so it must stay set during the wait.
    /// </summary>
    private bool washing_dishes;

    /// <summary>
    /// Update runs every frame while start_screen is true, so this flag keeps the cutscene and its
    /// timer from starting more than once.
    /// </summary>
    private bool seen_cutscene;
    /// <summary>
    /// Same role as washing_dishes, but for the oven; washing_dishes is checked first if both are
    /// set.
    /// </summary>
    private bool open_oven;

    /// <summary>
    /// PickUp clears this during its animation; movement also needs start_screen to be false.
    /// </summary>
    public bool can_move = true;

    public bool start_screen = true;

    /// <summary>
    /// Item codes compared with holding_what; EMPTY (-1) means the hands are free, which the
    /// refrigerator, oven, sink and med kit require.
    /// </summary>
    public const int EMPTY = -1; //empty
    public const int BEER = 0; //beer
    public const int COOKIE = 1; //cookie
    public const int BANDAGE = 2; //bandage
    public const int DISH_CLEAN = 3; //DISHS
    public const int DISH_DIRTY = 4; //DISHS
    public const int BURNT_COOKIES = 5; //BURNT COOKIES
    
    /// <summary>
    /// The station last used. PickUp calls OpenAnimationFalse on it after its wait, so it must be
    /// set before the coroutine starts.
    /// </summary>
    private GameObject object_in_use;
        

    // Start is called before the first frame update
    void Start()
    {
        // Update reads and writes this every frame, so the GameObject needs an Animator.
        animator = GetComponent<Animator>();
        player_start = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true for as long as the key is held, so holding escape quits.
        if (Input.GetKey("escape"))
        {
            Application.Quit();
        }

        // Stays zero when movement is blocked, so the clamp below leaves x unchanged.
        Vector3 vel = Vector3.zero;

        
        //==Animation control==
        int move = animator.GetInteger("Movement");

        bool pickup = animator.GetBool("PickUp");

        bool has_beer = animator.GetBool("GotBeer");
        bool has_cookie = animator.GetBool("GotCookie");
        bool is_burnt = animator.GetBool("Burnt");

        bool has_item = animator.GetBool("GotItem");
        bool has_dirty = animator.GetBool("Dirty");
        bool has_clean = animator.GetBool("Clean");
        bool has_bandaid = animator.GetBool("Bandaid");

        bool is_crying = animator.GetBool("Crying");

        bool is_washing = animator.GetBool("Washing");

        bool is_open = animator.GetBool("OvenTransition");






        // ----- PLAYER MOVEMENT -----
        if (can_move && !start_screen)
        {
            // A and the left arrow both count as left. If both directions are held, left wins
            // because it is checked first.
            bool right = false;
            bool left = false;
            


            if (Input.GetKey(KeyCode.A)) // left
                left = true;
            if (Input.GetKey(KeyCode.LeftArrow)) // left
                left = true;
            if (Input.GetKey(KeyCode.D)) // right
                right = true;
            if (Input.GetKey(KeyCode.RightArrow)) // right
                right = true;

            if (left)
            {
                // Example: speed 10 and deltaTime 0.02 give vel.x = -0.2 for this frame.
                vel = Time.deltaTime * speed * Vector3.left; //->left

                //==Animation==
                animator.SetInteger("Movement", 2);
                }
            else if (right)
            {
                vel = Time.deltaTime * speed * Vector3.right; //->right

                //==Animation==
               animator.SetInteger("Movement", 1);
            }
            else
            {
                //==Animation==
                animator.SetInteger("Movement", 0);
            }
        }

        if (start_screen)
        {
            if (!seen_cutscene)
            {
              GameObject.FindGameObjectWithTag("Cutscene").GetComponent<SpriteRenderer>().enabled = true;  
              seen_cutscene = true;          //THIS IS THE FIRST TIME CUTSCENE PLAYS!!!!!!

              // Hides the cutscene sprite after 136 seconds unless Space hides it sooner.
              StartCoroutine(CutsceneWait());
            }

            // Leaving the start screen: hides the start and title sprites, enables NPCSpawn with
            // stage_change reset to 0, stops crying, moves the player back to the start and
            // re-enables all three presents.
            if (Input.GetKey(KeyCode.Space))
            {
                start_screen = false;
                can_move = true;
                
                
                GameObject.FindGameObjectWithTag("Start").GetComponent<SpriteRenderer>().enabled = false;
                GameObject.FindGameObjectWithTag("Title").GetComponent<SpriteRenderer>().enabled = false;
                GameObject.FindGameObjectWithTag("Spawner").GetComponent<NPCSpawn>().enabled = true;
                GameObject.FindGameObjectWithTag("Spawner").GetComponent<NPCSpawn>().stage_change = 0;

                animator.SetBool("Crying", false);

                transform.position = player_start;

                GameObject.FindGameObjectWithTag("Present").GetComponent<BoxCollider>().enabled = true;
                GameObject.FindGameObjectWithTag("Present").GetComponent<SpriteRenderer>().enabled = true;


                GameObject.FindGameObjectWithTag("Present1").GetComponent<BoxCollider>().enabled = true;
                GameObject.FindGameObjectWithTag("Present1").GetComponent<SpriteRenderer>().enabled = true;

                GameObject.FindGameObjectWithTag("Present2").GetComponent<BoxCollider>().enabled = true;
                GameObject.FindGameObjectWithTag("Present2").GetComponent<SpriteRenderer>().enabled = true;

                GameObject.FindGameObjectWithTag("Cutscene").GetComponent<SpriteRenderer>().enabled = false;

            }


        }

        // x is clamped to [-25, 25] and y and z are set to 0. Example: at x 24.9, a step of +0.2
        // lands on 25.
        transform.position = new Vector3(Mathf.Clamp(transform.position.x + vel.x, -25f, 25f), 0, 0);
        transform.rotation = new Quaternion(0, 0, 0, 0);
    }

    /// <summary>
    /// Hides the cutscene after a fixed delay; if Space has already hidden it, this has no further
    /// effect.
    /// </summary>
    IEnumerator CutsceneWait()
    {
        yield return new WaitForSeconds(136f);
        GameObject.FindGameObjectWithTag("Cutscene").GetComponent<SpriteRenderer>().enabled = false;
    }


    /// <summary>
    /// Runs for each overlapping trigger collider. The tag checks are separate ifs, and each one
    /// that matches acts.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {   
   
        if (Input.GetKeyDown(KeyCode.Space)) 
        {
            //==PICKUP OBJECTS==//
            if (other.gameObject.tag == "Refrigerator" && holding_what == EMPTY)
            {
                object_in_use = other.gameObject;

                other.GetComponent<Object>().Interact();
                other.GetComponent<Object>().OpenAnimationTrue();
                StartCoroutine(PickUp());
                animator.SetBool("GotBeer", true);


            }
            // The oven and sink also need the station's not_ready to be false. open_oven is set
            // first so PickUp plays the oven animation and waits 3 seconds.
            if (other.gameObject.tag == "Oven" && holding_what == EMPTY && !other.GetComponent<Object>().not_ready)
            {
                open_oven = true;
                object_in_use = other.gameObject;
                other.GetComponent<Object>().Interact();
                other.GetComponent<Object>().OpenAnimationTrue();
                StartCoroutine(PickUp());
            }

            if (other.gameObject.tag == "Sink" && holding_what == EMPTY && !other.GetComponent<Object>().not_ready)
            {
                washing_dishes = true;
                object_in_use = other.gameObject;
                other.GetComponent<Object>().Interact();
                other.GetComponent<Object>().OpenAnimationTrue();
                StartCoroutine(PickUp());
            }

            // GotItem is cleared even when the hands are full; the pickup itself only happens when
            // holding_what is EMPTY.
            if (other.gameObject.tag == "MedKit")
            {
                animator.SetBool("GotItem", false);
                if (holding_what == EMPTY)
                {
                    object_in_use = other.gameObject;
                    other.GetComponent<Object>().Interact();
                    other.GetComponent<Object>().OpenAnimationTrue();
                    StartCoroutine(PickUp());
                    animator.SetBool("Bandaid", true);
                }

            }

            //==TRASH CAN==//
            if (other.gameObject.tag == ("Trash"))
            {
                animator.SetBool("GotItem", true);
                if (holding_what != EMPTY)
                {
                    object_in_use = other.gameObject;
                    other.GetComponent<Object>().Interact();
                    other.GetComponent<Object>().OpenAnimationTrue();
                    StartCoroutine(PickUp());

                    animator.SetBool("GotBeer", false);
                    animator.SetBool("GotCookie", false);
                    animator.SetBool("Burnt", false);
                    animator.SetBool("Clean", false);
                    animator.SetBool("Bandaid", false);
                    animator.SetBool("Dirty", false);

                    other.GetComponent<Object>().TrashAnPlay();

                }
            }
        }
    }

    /// <summary>
    /// Stops movement, then plays one animation: washing for 1.5 s, oven for 3 s, or the generic
    /// pickup for 1.5 s. Afterwards it plays the sound, allows movement again, clears the same flag
    /// in the same order and closes the station.
    /// </summary>
    private IEnumerator PickUp()
    {
        //Wait for animation then run below
        //pick up sound effect
        can_move = false; // no walking while the animation plays
        if (washing_dishes)
        {
            animator.SetBool("Washing", true);
            yield return new WaitForSeconds(1.5f);
        }
        else if (open_oven)
        {
            animator.SetBool("OvenTransition", true);
            yield return new WaitForSeconds(3);
        }
        else
        {
            animator.SetBool("PickUp", true);
            yield return new WaitForSeconds(1.5f);
        }

        // Needs an AudioSource on the player's own GameObject.
        gameObject.GetComponent<AudioSource>().Play();
        can_move = true;
        if (washing_dishes)
        {
            washing_dishes = false;
            animator.SetBool("Washing", false);
        }
        else if (open_oven)
        {
            open_oven = false;
            animator.SetBool("OvenTransition", false);
        }
        else
        {
            animator.SetBool("PickUp", false); // PICKUP
        }

        // Ends the open animation that OnTriggerStay started on this station.
        object_in_use.GetComponent<Object>().OpenAnimationFalse();


    }

    /// <summary>
    /// Clears the GotBeer flag. This and the methods below only set or clear Animator flags.
    /// </summary>
    public void GotBeer()
    {
        animator.SetBool("GotBeer", false);
    }

    public void GotCookie()
    {
        animator.SetBool("GotCookie", true);
    }
    public void Burnt()
    {
        animator.SetBool("Burnt", true);
    }
    public void DontHaveCookie()
    {
        animator.SetBool("GotCookie", false);
    }
    

    public void HaveDirty()
    {
        animator.SetBool("Dirty", true);
    }
    public void DropDirty()
    {
        animator.SetBool("Dirty", false);
    }

    public void HaveClean()
    {
        animator.SetBool("Clean", true);
    }
    /// <summary>
    /// Clears the Clean flag.
    /// </summary>
    public void GiveDirty()
    {
        animator.SetBool("Clean", false);
    }


    public void GiveBandaid()
    {
        animator.SetBool("Bandaid", false);
    }


    /// <summary>
    /// Sets Crying; leaving the start screen with Space clears it.
    /// </summary>
    public void StartCrying()
    {
        animator.SetBool("Crying", true);
    }
}
