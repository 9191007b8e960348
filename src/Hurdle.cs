/*
 * Decides what a hurdle brick does when a ball hits it: it shatters, ends the game, or lets the
 * ball through. A ball tagged PlayerRight pairs with the blue shatter effect and the right-side
 * pass flags, and PlayerLeft with the red ones; both branches run the same logic. When
 * Manager.destructStoneEnable is on and the ball is Manager.affectedBall, the brick is hidden and
 * a shatter object is moved to it. Otherwise Fall_Trigger.game_over ends the run unless Manager's
 * pass flag for that side and brick kind is set.
 */
using UnityEngine;

public class Hurdle : MonoBehaviour {

    private GameObject shatterBlue;
    private GameObject shatterRed;
    void OnCollisionEnter(Collision other)
    {

        if (other.gameObject.tag == "PlayerRight")
        {
            if (Manager.destructStoneEnable && Manager.affectedBall == other.gameObject)
            {
                shatterBlue = GameObject.Find("shatterBlueBrick");
                // Turning the shatter object off before moving it makes the SetActive(true) below
                // a fresh activation, even if it was still active from an earlier hit.
                shatterBlue.SetActive(false);

                float shatterPositionY = transform.position.y;
                // A brick named HoleBrick puts its shatter effect at a fixed y instead of at the
                // brick's own height.
                if (gameObject.name == "HoleBrick")
                {
                    shatterPositionY = 8.34f;
                }
                Manager.playBrickBeakingAudio = true;
                shatterBlue.transform.position = new Vector3(transform.position.x, shatterPositionY, transform.position.z);
                shatterBlue.GetComponent<Destroyer>().enabled = true;
                gameObject.SetActive(false);
                shatterBlue.SetActive(true);
            }
            else
            {
                // For a HoleBrick the hit sound plays only when the game ends; other hurdles play
                // it on every hit and end the game only if that side's hurdle flag is unset.
                if (gameObject.name == "HoleBrick")
                {
                    if (!Manager.holeBrickRightPassed)
                    {
                        Manager.playBrickHitSound = true;
                        GameObject.Find("Jump disabler").GetComponent<Fall_Trigger>().game_over();
                    }
                }
                else
                {
                    Manager.playBrickHitSound = true;
                    if (!Manager.hurdleRightPassed)
                    {
                        GameObject.Find("Jump disabler").GetComponent<Fall_Trigger>().game_over();
                    }
                }
            }
        }
        else if (other.gameObject.tag == "PlayerLeft")
        {
            if (Manager.destructStoneEnable && Manager.affectedBall == other.gameObject)
            {
                shatterRed = GameObject.Find("shatterRedBrick");
                shatterRed.SetActive(false);
                float shatterPositionY = transform.position.y;


                if (gameObject.name == "HoleBrick")
                {
                    shatterPositionY = 8.34f;
                }
                Manager.playBrickBeakingAudio = true;
                shatterRed.transform.position = new Vector3(transform.position.x, shatterPositionY, transform.position.z);
                shatterRed.GetComponent<Destroyer>().enabled = true;
                gameObject.SetActive(false);
                shatterRed.SetActive(true);
            }
            else
            {
                if (gameObject.name == "HoleBrick")
                {
                    if (!Manager.holeBrickLeftPassed)
                    {
                        Manager.playBrickHitSound = true;
                        GameObject.Find("Jump disabler").GetComponent<Fall_Trigger>().game_over();
                    }
                }
                else
                {
                    Manager.playBrickHitSound = true;
                    if (!Manager.hurdleLeftPassed)
                    {
                        GameObject.Find("Jump disabler").GetComponent<Fall_Trigger>().game_over();
                    }
                }
            }
        }
    }
}
