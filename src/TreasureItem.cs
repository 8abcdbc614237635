/*
 * Treasure chest on the map. setupTreasure applies the enabled or disabled material; an enabled,
 * unopened chest becomes clickable, and an opened one hides its lid. doClick grants one power-up,
 * records the chest as opened, increments and saves that power-up's count, logs an analytics event
 * and starts the reveal. The coroutine raises the particle object, then shows the dialog and hides
 * the lid.
 */
using System.Collections;
using UnityEngine;
using Firebase.Analytics;

public enum TREASURE_ITEMS { MAGNET, SLOW_MOTION, SHIELD, KEY }

public class TreasureItem : ClickableImplementation
{
    public MeshRenderer[] meshRenderes;
    public Material materialEnabled, materialDisabled;
    public GameObject topPart, particleObj;
    private int triggerOpen = Animator.StringToHash("open");
    private int booleanOpened = Animator.StringToHash("opened");
    /// <summary>
    /// Set only for enabled, unopened chests and cleared on the first click, so a chest grants once
    /// per setup.
    /// </summary>
    private bool readyToClick = false;
    private string thisTreasureId = string.Empty;

    private void Awake() { }

    public void setupTreasure(string id, bool e)
    {
        isEnabled = e;
        thisTreasureId = id;

        for (int i = 0; i < meshRenderes.Length; i++) meshRenderes[i].material = isEnabled ? materialEnabled : materialDisabled;

        if (isEnabled)
        {
            bool wasOpened = PrefsHelper.wasTreasureOpened(id);

            if (!wasOpened) readyToClick = true;
            else topPart.SetActive(false);
        }

        if (readyToClick) canTouchDown = true;
    }

    public void doClick()
    {
        if (!readyToClick) return;

        readyToClick = false;

        int howManyWasOpened = PrefsHelper.howManyTreasuresWasOpened();
        TREASURE_ITEMS item;

        // Based on how many chests were opened before this one is marked. With 0 the grant is slow
        // motion and with 3 or more it is random among the first three values; the integer
        // Random.Range excludes its upper bound, so KEY is never drawn.
        if (howManyWasOpened == 0) item = TREASURE_ITEMS.SLOW_MOTION;
        else if (howManyWasOpened == 1) item = TREASURE_ITEMS.MAGNET;
        else if (howManyWasOpened == 2) item = TREASURE_ITEMS.SHIELD;
        else item = (TREASURE_ITEMS)UnityEngine.Random.Range(0, 3);

        PrefsHelper.setTreasureAsOpened(thisTreasureId);

        switch (item)
        {
            case TREASURE_ITEMS.MAGNET:
                PowerUpItem magnet = PowerupLoader.LoadPowerupData((int)POWERUP_TYPE.MAGNET);
                magnet.count++;
                magnet.SaveData();
                break;
            case TREASURE_ITEMS.SLOW_MOTION:
                PowerUpItem slomo = PowerupLoader.LoadPowerupData((int)POWERUP_TYPE.SLOWMOTION);
                slomo.count++;
                slomo.SaveData();
                break;
            case TREASURE_ITEMS.SHIELD:
                PowerUpItem shield = PowerupLoader.LoadPowerupData((int)POWERUP_TYPE.SHIELD);
                shield.count++;
                shield.SaveData();
                break;
        }
        
        StartCoroutine(showDialog(item));

        // Logs the item name as the parameter, with the value 1.
        FirebaseAnalytics.LogEvent("POWERUP_OPEN", item.ToString(), 1);
    }
    private IEnumerator showDialog(TREASURE_ITEMS item)
    {        
        particleObj.SetActive(true);

        // Starts at y = 0 and rises 3 units per second, so the loop lasts about a third of a
        // second; do-while places the particle at least once.
        Vector3 pPoz = particleObj.transform.localPosition;
        pPoz.y = 0;

        do
        {
            particleObj.transform.localPosition = pPoz;
            yield return null;
            pPoz.y += Time.deltaTime * 3f;
        } while (pPoz.y < 1);
        
        DialogManager.instance.showTreasureOpened(item);
        topPart.SetActive(false);

        // Real time, so the short pause ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(0.2f);

        particleObj.SetActive(false);
    }
}
