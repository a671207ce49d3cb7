/*
 * Central test switches for game code. Each method receives or replaces a gameplay value. With
 * removeTest left true, as initialized, most methods pass their argument through or do nothing.
 * With removeTest false, they force test values such as a fixed zombie wave, quick play level 4,
 * nemesis ratio 1, forced tutorial, and music and sound off.
 */
using UnityEngine;
using UnityEngine.UI;

public class TesterComp : MonoBehaviour {

    public static TesterComp Ins;

    /// <summary>
    /// Left true, this puts every hook in its pass-through form; false applies the test overrides.
    /// </summary>
    bool removeTest = true;

    void Awake()
    {
        Ins = GetComponent<TesterComp>();
    }

	void Start () {
	}

    

    public void TestZombie(MapDataParser.Wave wave)
    {
        if (removeTest)
        {
            return;
        }
        // Test wave that spawns only skinners, with a fixed spawnTime string.
        wave.spawnTime = "1,2";

        wave.nemesis = 0;
        wave.creeper = 0;
        wave.skinner = 1;
        wave.swat = 0;
        wave.walker = 0;
        wave.witcher = 0;
        wave.boomer = 0;
        wave.bat = 0;
    }

    /// <summary>
    /// The condition is reversed compared with the other hooks: with removeTest true it returns
    /// bonusLoginDay, and it returns lastLoginDay only in test mode.
    /// </summary>
    internal int ForceShowDialogDailyBonus(int bonusLoginDay, int lastLoginDay)
    {
        if (!removeTest)
        {
            return lastLoginDay;
        }

        return bonusLoginDay;
    }

    public void AfterZombieGetHit(BaseZombie baseZombie)
    {
        if (removeTest)
        {
            return;
        }

        
    }

    internal bool GetTutorialAvailable(bool tutorialAvailable)
    {
        if (removeTest)
        {
            return tutorialAvailable;
        }

        return false;
    }

    internal int MakeQuickPlayLevel(int quickPlayLevel)
    {
        if (removeTest)
        {
            return quickPlayLevel;

        }

        return 4;
    }

    internal float SetNemesisSpawnRatio(float nemesisSpawnRatio)
    {
        if (removeTest)
        {
            return nemesisSpawnRatio;
        }

        return 1;
    }

    internal void SetButtonClaimDailyInteracable(Button btnOK)
    {
        if (removeTest)
        {
            return;
        }

        btnOK.interactable = true;
    }

    internal bool CanResetSaleDay()
    {
        // Also reversed: returns true only in test mode.
        if (!removeTest)
        {
            return true;
        }

        return false;
    }

    internal bool GetMusicOn(bool musicOn)
    {
        if (removeTest)
        {
            return musicOn;
        }
        return false;
    }

    internal bool GetSounOn(bool soundOn)
    {
        if (removeTest)
        {
            return soundOn;
        }

        return false;
    }

    internal bool IsShowDesignerTooBox()
    {
        if (removeTest)
        {
            return false;
        }

        return true;
    }
}
