/*
 * Fills the ball shop list with 18 entries, each with a price from its ListItem, a sprite and a
 * button. The button text shows "Selected" for the PlayerPrefs "currentBall" index and "Select"
 * for other indices in the colon-separated "selectedBalls" string. A click hands the price and
 * index to ShopManager.buy. On success the index is appended to "selectedBalls", and the whole
 * list is destroyed and rebuilt so the labels reflect the new state.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class List_Manager : MonoBehaviour {

    public GameObject contentPanel;
    public GameObject listItem;

    private class ListItem
    {
        public int mGStone;
        public string mImgName;

        public ListItem(int gStones, string imgname)
        {
            mGStone = gStones;
            mImgName = imgname;
        }


    }
    void Start()
    {
        setFont();
        populate_List();
    }

    void setFont()
    {
        Text[] texts = FindObjectsOfType(typeof(Text)) as Text[];
        FontSetter.setFont(texts);
    }
    public void populate_List()
    {
        List<ListItem> list = new List<ListItem>();
        list.Add(new ListItem(0, "myball"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(130, "something"));
        list.Add(new ListItem(150, "something"));
        list.Add(new ListItem(150, "something"));
        list.Add(new ListItem(150, "something"));
        list.Add(new ListItem(150, "something"));
        list.Add(new ListItem(150, "something"));
        list.Add(new ListItem(550, "something"));
        list.Add(new ListItem(750, "something"));
        list.Add(new ListItem(1000, "something"));
        list.Add(new ListItem(1500, "something"));
        list.Add(new ListItem(2100, "something"));
        int iterator = 0;
        string selected = PlayerPrefs.GetString("selectedBalls");
        char[] patterns = { ':' };
        // Every stored index ends with ':', so "0:3:" splits into "0", "3" and a trailing empty
        // string, which the loop below skips.
        string[] splitted = selected.Split(patterns);
        foreach (ListItem item in list)
        {
            GameObject obj = (GameObject)Instantiate(listItem, contentPanel.transform);

            GameObject youTubeImage = obj.transform.GetChild(4).gameObject;
            Text priceText = obj.transform.GetChild(1).gameObject.GetComponent<Text>();
            Image ballImage = obj.transform.GetChild(3).gameObject.GetComponent<Image>();
            Button btn = obj.transform.GetChild(2).gameObject.GetComponent<Button>();
            Text btnText = btn.transform.GetChild(0).gameObject.GetComponent<Text>();
            Animator anim = obj.transform.GetChild(0).gameObject.GetComponent<Animator>();
            priceText.text = "" + item.mGStone;
            // Sprites are looked up by position in the list, so entry n needs a Sprite named
            // "ball" followed by n in Resources.
            ballImage.sprite = Resources.Load("ball" + iterator, typeof(Sprite)) as Sprite;
            youTubeImage.SetActive(false);
            if (PlayerPrefs.GetInt("currentBall") == iterator)
            {
                btnText.text = "Selected";
            }
            foreach (string str in splitted)
            {
                if (str != "")
                {
                    if (int.Parse(str) == iterator)
                    {
                        if (PlayerPrefs.GetInt("currentBall") != iterator)
                        {
                            ballImage.sprite = Resources.Load("ball" + iterator, typeof(Sprite)) as Sprite;
                            btnText.text = "Select";

                        }
                    }
                }
            }
            obj.transform.localScale = Vector3.one;
            // Copied into a local so each listener keeps its own index; the iterator itself keeps
            // changing after the lambda is made.
            int index = iterator;
            btn.onClick.AddListener(() => onButton_Click(item.mGStone, index, btnText, anim));
            iterator += 1;


        }
    }

    void onButton_Click(int gStonesRequired, int index, Text btnText, Animator anim)
    {
        bool buy = false;
        // buy is true only for a "Buy" label. A "Select" label still calls ShopManager.buy but
        // with buy false, and any other label, such as "Selected", does nothing.
        if (btnText.text == "Buy")
        {
            buy = true;
        }
        else
        {
            buy = false;
        }
        if (buy == true || btnText.text == "Select")
        {
            if (GameObject.Find("Canvas").GetComponent<ShopManager>().buy(gStonesRequired, index, buy,anim) == true)
            {
                string str = PlayerPrefs.GetString("selectedBalls");
                // An index is appended on each success, so it can appear more than once; a repeat
                // just matches the same entry again when the list is parsed.
                str = str + index + ":";
                PlayerPrefs.SetString("selectedBalls", str);
                reset_list();
                populate_List();
            }
        }
    }

    public void reset_list()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // walks the children.
        for (int i = 0; i < contentPanel.transform.childCount; i++)
        {
            Destroy(contentPanel.transform.GetChild(i).gameObject);
        }

    }
}
