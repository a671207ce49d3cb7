/*
 * Shows the end-of-mission results panel. Callers fill it with SetKillZombieInfo for a normal
 * mission or SetKillDummyInfo for training, and register the OK behaviour with SetOKAction. Start
 * clears the scene history, wires the OK button and schedules the title animation for the three
 * item blocks. Reward and total rows are switched on only when there is something to show.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionResultScene : MonoBehaviour
{
    public CText txtMissionSuccess;
    public CText txtMission;
    public CText txtZombieKilled;
    public CText txtHeadShots;
    public Transform missionGold;
    public Transform missionDollar;
    public Transform missionExp;
    public Transform totalGold;
    public Transform totalDollar;
    public Transform totalExp;
    public Button btnOK;
    public Transform item1;
    public Transform item2;
    public Transform item3;
    /// <summary>
    /// Read when OK is pressed, not when the listener is added, so SetOKAction may be called before
    /// or after Start; if it is unset, OK does nothing.
    /// </summary>
    private System.Action actionWhenPressOK;

    // Use this for initialization
    void Start()
    {
        SceneHandler.ClearSceneHistory();
        PerformAnim();

        btnOK.onClick.AddListener(() =>
        {
            if (actionWhenPressOK != null) actionWhenPressOK();
        });
    }

    private void PerformAnim()
    {
        // Passes delays of 0, 0.2 and 0.4 for the three items so their titles drop in one after
        // another.
        Invoker.invoke(() =>
        {
            MoveTitle(item1, 0);
            MoveTitle(item2, 0.2f);
            MoveTitle(item3, 0.4f);
        }, 0.1f);
    }

    private void MoveTitle(Transform item, float time)
    {
        Invoker.invoke(() =>
        {
            // Reads the Nail position only when the delayed action runs, so the title moves to
            // wherever the nail sits at that moment.
            Transform title = Utils.FindDeepChild(item, "Title");
            RectTransform rtfNail = Utils.FindDeepChild(item, "Nail").GetComponent<RectTransform>();
            Vector3 targetPos = rtfNail.position;

            LeanTween.move(title.gameObject, targetPos, 0.2f).setEaseInBounce();
        }, time);
    }

    /// <summary>
    /// Each reward or total row is shown only for a positive value; zero or negative hides it.
    /// Fx.SetValue gets 1 for the kill stats, 1.5 for mission rewards and 2 for totals.
    /// </summary>
    public void SetKillZombieInfo(bool success, int missionNum, int zombieKilled, int headShots, int rewardGold, int rewardDollar, int rewardExp, int _totalGold, int _totalDollar, int _totalExp)
    {
        item1.gameObject.SetActive(true);
        item2.gameObject.SetActive(true);
        item3.gameObject.SetActive(true);

        txtMissionSuccess.SetText(success ? "Mission Success" : "Mission Failed", true);
        // Uses the format overload, with the mission number filling {0}.
        txtMission.SetText("Mission    {0}", new[] { missionNum.ToString() });

        Fx.SetValue(txtZombieKilled, zombieKilled, 1f, 0, false);
        Fx.SetValue(txtHeadShots, headShots, 1f, 0, false);


        if (rewardGold > 0)
        {
            missionGold.gameObject.SetActive(true);
            Fx.SetValue(missionGold.GetComponent<CText>(), rewardGold, 1.5f, 0, false);
        }
        else
        {
            missionGold.gameObject.SetActive(false);
        }

        if (rewardDollar > 0)
        {
            missionDollar.gameObject.SetActive(true);
            Fx.SetValue(missionDollar.GetComponent<CText>(), rewardDollar, 1.5f, 0, false);
        }
        else
        {
            missionDollar.gameObject.SetActive(false);
        }

        if (rewardExp > 0)
        {
            missionExp.gameObject.SetActive(true);
            Fx.SetValue(missionExp.GetComponent<CText>(), rewardExp, 1.5f, 0, false);
        }
        else
        {
            missionExp.gameObject.SetActive(false);
        }

        if (_totalDollar > 0)
        {
            totalDollar.gameObject.SetActive(true);
            Fx.SetValue(Utils.FindDeepChild(totalDollar, "Price").GetComponent<CText>(), _totalDollar, 2f, 0, false);
        }
        else
        {
            totalDollar.gameObject.SetActive(false);
        }


        if (_totalGold > 0)
        {
            totalGold.gameObject.SetActive(true);
            Fx.SetValue(Utils.FindDeepChild(totalGold, "Price").GetComponent<CText>(), _totalGold, 2f, 0, false);
        }
        else
        {
            totalGold.gameObject.SetActive(false);
        }

        if (_totalExp > 0)
        {
            totalExp.gameObject.SetActive(true);
            Fx.SetValue(Utils.FindDeepChild(totalExp, "Price").GetComponent<CText>(), _totalExp, 2f, 0, false);
        }
        else
        {
            totalExp.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Training layout: item2 is hidden and only the dollar rows stay visible, with texts set at
    /// once instead of through Fx.SetValue.
    /// </summary>
    internal void SetKillDummyInfo(int dummyShoted, int rewardDollar)
    {
        item1.gameObject.SetActive(true);
        item2.gameObject.SetActive(false);
        item3.gameObject.SetActive(true);

        missionDollar.gameObject.SetActive(true);
        missionGold.gameObject.SetActive(false);
        missionExp.gameObject.SetActive(false);

        totalDollar.gameObject.SetActive(true);
        totalExp.gameObject.SetActive(false);
        totalGold.gameObject.SetActive(false);

        // The total shown equals the training reward alone.
        int totalRw = rewardDollar;
        txtMission.SetText("Mission Training", true);
        txtZombieKilled.SetText(dummyShoted + "", false);

        missionDollar.gameObject.SetActive(true);
        missionDollar.GetComponent<CText>().SetText(rewardDollar + "", false);

        Utils.FindDeepChild(totalDollar, "Price").GetComponent<CText>().SetText(totalRw + "", false);
    }

    internal void SetOKAction(System.Action action)
    {
        actionWhenPressOK = action;
    }
}
