/*
 * Runs the upgrade shop screen: arrow keys move a highlight over a 15-slot grid of icons, and each
 * move retypes that slot's description and shows its price and preview graphic. S tries to buy the
 * highlighted slot with eggs. Each slot's status comes from saveDataManager.upgradeStatus, read
 * when the screen is first enabled or after the level changes: 0 is locked, 1 buyable, 2 owned. A
 * purchase spends eggs and fullness, then pauses the game through gameManager one second later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class upgradeScreenManager : MonoBehaviour
{
    [System.NonSerialized]
    public static upgradeScreenManager instance;
    public GameObject highlight;

    public tk2dSprite eggNumSprite;
    public tk2dSprite eggSprite;

    public TextMesh descText;
    public GameObject costParent;
    public tk2dSprite costNum;

    public GameObject[] upgrades;
    public int[] upgradePrice;

    public GameObject raptorGraphic;
    public GameObject skatesGraphic;
    public GameObject tailGraphic;
    public GameObject jetPackGraphic;
    public GameObject legsGraphic;
    public GameObject headGraphic;

    /// <summary>
    /// One entry per upgrade slot: 0 locked, 1 available to buy, 2 owned; SetupData replaces it
    /// with the saved array.
    /// </summary>
    int[] upgradeStatus = new int[20];
    int currentUpgradeNum;

    /// <summary>
    /// Entries 0 to 19 describe the slots; 20, 21 and 22 are the locked, already-owned and
    /// cannot-afford messages.
    /// </summary>
    string[] descriptions = new string[30];
    bool dataIsSet = false;
    /// <summary>
    /// Set after a purchase so no key input is read until OnEnable clears it.
    /// </summary>
    bool freezeControl;
    int level;

    public void Awake()
    {
        upgradeScreenManager.instance = gameObject.GetComponent(typeof(upgradeScreenManager)) as upgradeScreenManager;
    }

    public void SetupData()
    {
        dataIsSet = true;
        upgradeStatus = saveDataManager.upgradeStatus;
        level = gameManager.level;

        descriptions[0] = "Rocket Skates\nWhen you've got\nto be fast\nand reckless.";
        descriptions[1] = "Get a cool new\ntail with spikes\nthat let you\nattack mid-air!\nJust PRESS X\nwhile jumping to\ntry it out.";
        descriptions[2] = "Jet Pack man\nit doesn't get\nbetter than this.";
        descriptions[3] = "Get new super\nstrong legs and\nuse them to\nstomp everyone\naround you.";
        descriptions[4] = "Laser eyes\nshootin lasers\nout yo eyes!";

        descriptions[5] = "The Barrier can\nblock an enemy's path.\nBe careful though\nthey can be broken\ndown if they hold\nback too many varments.";
        descriptions[6] = "The Feeder will\ngather any varment that\npasses by until it\nruns out of food.\nUse this along with\nmines to take out\ngroups of varments!";
        descriptions[7] = "The Springer will\nshoot enemies in the air\nwhen they cross over it!\nIt takes some time to reload\nbut its great for\ncontrolling the varment's\npath.";
        descriptions[8] = "Description";
        descriptions[9] = "Description";

        descriptions[10] = "Description";
        descriptions[11] = "Description";
        descriptions[12] = "Description";
        descriptions[13] = "Description";
        descriptions[14] = "Description";

        descriptions[15] = "Description";
        descriptions[16] = "Description";
        descriptions[17] = "Description";
        descriptions[18] = "Description";
        descriptions[19] = "Description";


        descriptions[20] = "You haven't\nearnedthis\nupgrade yet\nFrancis!";
        descriptions[21] = "Dude! You already\nhave this";
        descriptions[22] = "You don't have\nenough for this\nupgrade man!\nGet out there\nan eat some more!";
    }

    public void OnEnable()
    {

        // Re-enabling clears a freeze left by a purchase and hides the preview before the
        // remembered slot is highlighted again.
        freezeControl = false;
        ClearGraphic();

        // Statuses are reloaded only on first use or when the level number differs from the one
        // stored at the last load.
        if (!dataIsSet || level != gameManager.level)
            SetupData();
        MoveHighlight(currentUpgradeNum);
        SetupScreen();
    }

    public void SetupScreen()
    {
        if (control.numOfEggs > 0)
            eggSprite.SetSprite("eggIcon");
        else
            eggSprite.SetSprite("eggEmpty");

        // The egg count is drawn with a sprite named "smy" plus the number, e.g. 7 eggs shows
        // "smy7"; prices use the same scheme.
        eggNumSprite.SetSprite("smy" + control.numOfEggs);
        // Needs upgrades and upgradeStatus to hold at least 20 entries, though the cursor only
        // reaches slots 0 to 14.
        for (int i = 0; i < 20; i++)//set upgrade sprites
        {
            int currentUpgradestatus = upgradeStatus[i];

            if (currentUpgradestatus == 0)
                upgrades[i].SendMessage("SetSprite", "locked_upgrade");
            else if (currentUpgradestatus == 1)
                upgrades[i].SendMessage("SetToUnpurchased");
            else if (currentUpgradestatus == 2)
                if (i < 5)// only allow player attack upgrades.  ignore trap upgrades
                    upgrades[i].SendMessage("SetToPurchased");
        }
    }

    public void Update()
    {
        if (!freezeControl)
        {
            if (Input.GetKeyDown(KeyCode.RightArrow))
                MoveToNext();
            if (Input.GetKeyDown(KeyCode.LeftArrow))
                MoveToPrevious();
            if (Input.GetKeyDown(KeyCode.UpArrow))
                MoveUp();
            if (Input.GetKeyDown(KeyCode.DownArrow))
                MoveDown();
            if (Input.GetKeyDown(KeyCode.S))
                SelectCurrentUpgrade();
            // Space or Tab closes at once: CloseUpgradeWindow runs with a zero delay.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Tab))
                StartCoroutine(CloseUpgradeWindow(0, false));

            if (Input.GetKeyDown(KeyCode.O))
            {
                musicManager.instance.SendMessage("StopMusic");
                musicManager.instance.turnOffMusic = !musicManager.instance.turnOffMusic;
            }
        }
    }

    public void MoveToPrevious()
    {
        // Wraps from the first slot to 14, the last of the 15 reachable slots.
        if (currentUpgradeNum == 0)
            currentUpgradeNum = 14;
        else
            currentUpgradeNum--;
        MoveHighlight(currentUpgradeNum);
    }

    public void MoveToNext()
    {
        if (currentUpgradeNum == 14)
            currentUpgradeNum = 0;
        else
            currentUpgradeNum++;
        MoveHighlight(currentUpgradeNum);
    }

    public void MoveUp()
    {
        // Slots form three rows of five; from the top row Up wraps to the bottom row, e.g. slot 2
        // goes to 12, while slot 7 goes to 2.
        if (currentUpgradeNum <= 4)
            currentUpgradeNum += 10;
        else
            currentUpgradeNum -= 5;

        MoveHighlight(currentUpgradeNum);
    }

    public void MoveDown()
    {
        // From the bottom row Down wraps to the top, e.g. 12 goes to 2; otherwise it moves one row
        // down, e.g. 3 goes to 8.
        if (currentUpgradeNum >= 10)
            currentUpgradeNum -= 10;
        else
            currentUpgradeNum += 5;

        MoveHighlight(currentUpgradeNum);
    }

    public void MoveHighlight(int index)
    {
        GameObject currentUpgradeIcon = upgrades[index];
        highlight.transform.position = currentUpgradeIcon.transform.position;
        
        // Keeps the icon's x and y but fixes z at -0.1 for the highlight.
        Vector3 pos = highlight.transform.position;
        pos.z = -0.1f;
        highlight.transform.position = pos;
        SetupDescriptionWindow(index);
    }

    public void SetDescription(int index)
    {
        // Stops the typing coroutine of the previous text so two strings never mix; this also
        // stops any other coroutine on this component, such as a pending CloseUpgradeWindow.
        StopAllCoroutines();
        descText.text = string.Empty;
        StartCoroutine(WriteString(descriptions[index]));
    }

    public void SetupDescriptionWindow(int index)
    {
        // Locked slots show the not-earned message and hide both the price and the preview.
        if (upgradeStatus[index] == 0)
        {
            SetDescription(20);
            costParent.SetActive(false);
            ClearGraphic();
            return;
        }
        else
        {
            costParent.SetActive(true);
            costNum.SetSprite("smy" + upgradePrice[index]);
            SetDescription(currentUpgradeNum);
            SetGraphic(index);
        }
    }

    public void SelectCurrentUpgrade()
    {
        int status = upgradeStatus[currentUpgradeNum];

        switch (status)
        {
            case 0:
                SetDescription(20);
                break;//user hasn't unlocked key for upgrade yet

            case 1:
                Debug.Log("numOfEggs = " + control.numOfEggs + "   upgradePrice= " + upgradePrice[currentUpgradeNum]);
                // Eggs are compared with the price; a purchase also lowers fullness by 100 per
                // egg, so a price of 3 removes 3 eggs and 300 fullness.
                if (control.numOfEggs >= upgradePrice[currentUpgradeNum])
                {
                    control.numOfEggs -= upgradePrice[currentUpgradeNum];
                    control.fullness -= (upgradePrice[currentUpgradeNum] * 100);

                    // Only player upgrades (0 to 4) become owned; trap slots stay at 1 and can be
                    // bought again.
                    if (currentUpgradeNum <= 4)
                        upgradeStatus[currentUpgradeNum] = 2;
                    // Input is frozen and the counts are redrawn before the window closes one
                    // second later.
                    freezeControl = true;
                    SetupScreen();
                    StartCoroutine(CloseUpgradeWindow(1.0f, true));
                }
                else
                {
                    Debug.Log("you cant afford this");
                    SetDescription(22);
                }
                break;//user can afford upgrade

            case 2:
                SetDescription(21);
                break;//user has already gotten it
        }
    }


    public IEnumerator CloseUpgradeWindow(float delay, bool itemPurchased)
    {
        // Waits delay seconds, then sends PauseGame to gameManager.
        yield return new WaitForSeconds(delay);
        gameManager.instance.SendMessage("PauseGame");
    }

    public IEnumerator WriteString(string str)
    {
        string tempStr = string.Empty;

        int ind = 0;
        // Types str into descText one character every 0.01 seconds; the length check also ends the
        // loop at once for an empty string.
        while (tempStr != str)
        {
            if (ind >= str.Length)
                break;

            tempStr += str[ind];
            descText.text = tempStr;
            ind++;
            yield return new WaitForSeconds(0.01f);
        }
    }



    public void ClearGraphic()
    {
        raptorGraphic.renderer.enabled = false;
        skatesGraphic.renderer.enabled = false;
        tailGraphic.renderer.enabled = false;
        jetPackGraphic.renderer.enabled = false;
        legsGraphic.renderer.enabled = false;
        headGraphic.renderer.enabled = false;
    }

    public void SetGraphic(int index)
    {
        ClearGraphic();

        // Slots 0 to 4 show the raptor with one add-on; any other index leaves every preview
        // hidden after ClearGraphic.
        switch (index)
        {
            case 0:
                raptorGraphic.renderer.enabled = true;
                skatesGraphic.renderer.enabled = true;
                break;

            case 1:
                raptorGraphic.renderer.enabled = true;
                tailGraphic.renderer.enabled = true;
                break;

            case 2:
                raptorGraphic.renderer.enabled = true;
                jetPackGraphic.renderer.enabled = true;
                break;

            case 3:
                raptorGraphic.renderer.enabled = true;
                legsGraphic.renderer.enabled = true;
                break;

            case 4:
                raptorGraphic.renderer.enabled = true;
                headGraphic.renderer.enabled = true;
                break;
        }
    }
}
