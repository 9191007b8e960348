/*
 * Public handlers called as animation events when clips finish, each resetting an Animator integer
 * parameter so the clip does not replay, hiding its object, or changing static flags in Ball and
 * Manager. goldStone_over returns stones to ObjectPool in modes 1 and 2 instead of deactivating
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimationEvents : MonoBehaviour {

	ParticleSystem trail;

	// Use this for initialization
	void Start () {
	}

    public void onUIHidden()
    {
        // The transition overlay is the third child of the Canvas.
        GameObject transition = GameObject.Find("Canvas").transform.GetChild(2).gameObject;
        transition.SetActive(false);
    }
	
	public void comment_Over(){
	}

    public void goldStone_over() 
    {
        GetComponent<Animator>().SetInteger("goldStone", 0);
        if (Manager.mode == 1 || Manager.mode == 2)
        {
            // Pooled stones get their scale back before reuse; any stone not named GoldStone also
            // resets the scene-wide halo strength.
            this.gameObject.transform.localScale = new Vector3(0.3700002f, 0.3700002f, 0.3700002f);
            if (this.gameObject.name != "GoldStone")
            {
                RenderSettings.haloStrength = 0.99f;
            }
            ObjectPool.instance.BackToPool(this.gameObject);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void notification_over()
    {
        GetComponent<Animator>().SetInteger("show", 0);

        this.gameObject.SetActive(false);
    }

    public void rightAnimation_over()
    {
        // The right clip's end sets play to 1 and the left clip's end sets it to 2.
        GetComponent<Animator>().SetInteger("play", 1);
    }

    public void leftAnimation_over()
    {
        GetComponent<Animator>().SetInteger("play", 2);
    }

    public void jumpRightBall()
    {
        // Set to true here and read by Ball.
        Ball.tutJumpRight = true;
    }

    public void jumpLeftBall()
    {
        Ball.tutJumpLeft = true;
    }

    public void ticker_numberChange()
    {
        //get text
        Text txtNumber = GetComponent<Text>();
        // The text must hold a whole number or int.Parse throws; each event counts down by one, so
        // "3" becomes "2".
        int num = int.Parse(txtNumber.text);

        num = num - 1;

        txtNumber.text = "" + num;
    }

    public void lBoxGameOver_End()
    {
        GameObject gBox = GameObject.Find("GameOverBox");
        gBox.GetComponent<Animator>().SetInteger("revive", 0);
    }

    public void gameOverBox_end()
    {
        // An absent GameOverBox makes Find return null, and the empty catch absorbs the resulting
        // exception.
        try
        {
            GameObject gBox = GameObject.Find("GameOverBox");
            gBox.GetComponent<Animator>().SetInteger("show", 0);
        }
        catch
        {

        }
    }

    public void warn_Finished()
    {
        GetComponent<Animator>().SetInteger("warn", 0);
    }

    public void on_haloEnd()
    {
        GetComponent<Animator>().SetInteger("halo", 0);

        // The halo's end switches off both destruct flags together.
        Manager.destructStoneEnable = false;
        Manager.stoneDestructActive = false;
    }

    public void freefly_end()
    {
    }

    public void ready_end()
    {
        gameObject.SetActive(false);
    }

    public void onConfirmBox_end()
    {
        GetComponent<Animator>().SetInteger("show", 0);
        gameObject.SetActive(false);
    }

    public void onGoldStoneRequired_End()
    {
        gameObject.GetComponent<Animator>().SetInteger("show", 0);
    }

    public void onTutOK_End()
    {
        gameObject.SetActive(false);
    }

    public void levelSelectorhidden()
    {
        gameObject.SetActive(false);
    }

    public void nameBox_hidden()
    {
        gameObject.SetActive(false);
    }
}
