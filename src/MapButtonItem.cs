/*
 * Map-screen button for one level. setupButton stores the level, map data and coin count, then
 * applies the enabled state with force so that no unlock checks run, and fills in the number text
 * and star materials. setEnable picks the button material and toggles the lights, text and touch.
 * Without force, three specific maps stay locked until a given treasure has been opened, and they
 * listen for the power-up message to re-enable themselves. doClick saves a camera X value and the
 * chosen level and map, then loads the game scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapButtonItem : ClickableImplementation
{
    public Material materiaEnabled, materiaDisabled, materiaGreen, materiaOrange, materiaStarEnabled, materiaStarDisabled;
    public TextMesh textNumner;
    public MeshRenderer[] stars;
    public GameObject[] lights;
    public MeshRenderer buttonMeshRendered;
    int level;
    NewMapData map;
    bool isLastPlayed, neverPlayed;
    int coins;

    private void setEnabledTrue()
    {
        setEnable(true);
    }

    public void setEnable(bool e, bool force = false)
    {
        isEnabled = e;

        // Only enabled buttons with zero coins re-check the played flag; otherwise neverPlayed
        // keeps its earlier value, false by default.
        if (isEnabled && coins == 0) neverPlayed = !PrefsHelper.wasPlayed(map.mapID);

        if(!force)
        {
            // Cleared before the checks so that every call, including one raised by the message
            // itself, starts with no listener and re-adds it only if the map is still locked.
            Messenger.RemoveListener(Constants.M_POWERUP, setEnabledTrue);
            if (map.mapID.Equals(Constants.MAP_WITH_SLOWMO))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_3))
                {
                    isEnabled = false;
                    // Stays locked until the power-up message re-enables it; one listener at most,
                    // removed in OnDestroy.
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
            else if (map.mapID.Equals(Constants.MAP_WITH_SHIELD))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_BEFORE_SHIELD))
                {
                    isEnabled = false;
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
            else if (map.mapID.Equals(Constants.MAP_WITH_MAGNET))
            {
                if (!PrefsHelper.wasTreasureOpened(Constants.MAP_BEFORE_MAGNET))
                {
                    isEnabled = false;
                    Messenger.AddListener(Constants.M_POWERUP, setEnabledTrue);
                }
            }
        }        

        // Green beats orange: an enabled, never-played button is green even when it is also the
        // last played; a disabled one is always the disabled material.
        buttonMeshRendered.material = isEnabled ? neverPlayed ? materiaGreen : isLastPlayed ? materiaOrange : materiaEnabled : materiaDisabled;
        for (int i = 0; i < lights.Length; i++) lights[i].SetActive(isEnabled);
        textNumner.gameObject.SetActive(isEnabled);
        canTouchDown = isEnabled;
    }

    void OnDestroy()
    {
        Messenger.RemoveListener(Constants.M_POWERUP, setEnabledTrue);
    }

    public void setJustEnabled()
    {
        // The delayed call passes no force, so the treasure lock checks apply.
        StartCoroutine(corutineJustEnabled());
    }
    IEnumerator corutineJustEnabled()
    {
        yield return new WaitForSeconds(0.25f);
        setEnable(true);
    }

    public void setupButton(int l, NewMapData mapData, bool e, int coinsCollected, bool lastPlayed = false)
    {
        level = l;
        map = mapData;
        coins = coinsCollected;
        isLastPlayed = lastPlayed;
        setEnable(e, true);

        // Converts the level number to text, e.g. 7 becomes "7".
        textNumner.text = string.Empty + level;

        // Expects at least three star renderers. With mapData.coins = 2 and coinsCollected = 1,
        // star 0 is lit, star 1 is dim and star 2 is hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i >= mapData.coins) stars[i].gameObject.SetActive(false);
            else stars[i].material = coinsCollected > i ? materiaStarEnabled : materiaStarDisabled;
        }
    }

    public void doClick()
    {
        if (!isEnabled) return;

        // The offset depends on the level range and the button's z position; e.g. level 12 at z =
        // -3 gives camX = x - 6, and level 4 at z = 2 gives x - 1.
        float camX = transform.position.x;
        if (level < 10)
        {
            if (transform.position.z < -5) camX -= 5;
            else if (transform.position.z < 0) camX -= 9.5f;
            else camX--;
        }
        else
        {
            if (transform.position.z < -5) camX -= 4;
            else if (transform.position.z < 0) camX -= 6f;
            else camX -= 7;
        }
        
        PrefsHelper.setCameraX(camX);

        SceneParams.playMapId = level;
        SceneParams.currentMap = map;
        SceneManager.LoadScene(Constants.GameSceneName);
    }
}
