/*
 * Runs the first-play tutorial while no firstTimePlay key is saved. A magnifier first highlights
 * the quick play point, and after its button is clicked it moves to the fight point. The second
 * click fires the fight event, hides the magnifier and saves firstTimePlay, so the tutorial does
 * not start again. TesterComp can override whether the tutorial is available.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHandler : MonoBehaviour {

    public static TutorialHandler Ins;
    RectTransform magnify;
    Transform quickPlayPoint;
	Transform fightPoint;
    Button btn;

	
	void CachedPointPosition()
	{
		quickPlayPoint = Utils.FindDeepChild(transform, "QuickPlayPoint");
		fightPoint =  Utils.FindDeepChild(transform, "FightPoint");
	}
    // Use this for initialization
    void Awake () {
        Ins = GetComponent<TutorialHandler>();
    }
	
	void Start () {

        if (!IsTutorialAvailable())
        {
            return;
        }

        CachedPointPosition();

        magnify = Utils.FindDeepChild(transform, "").GetComponent<RectTransform>();

        btn = Utils.FindDeepChild(magnify.transform, "Touchable").GetComponent<Button>();

        magnify.gameObject.SetActive(true);
        magnify.transform.position = quickPlayPoint.position;

        btn.onClick.AddListener(OnClickQuickPlay);
    }

    public bool IsTutorialAvailable()
    {
        var tutorialAvailable = !PlayerSave.Ins.HasKey("firstTimePlay");
        return TesterComp.Ins.GetTutorialAvailable(tutorialAvailable);
    }

    void OnClickQuickPlay()
    {
		// Reuses the same button and replaces its listeners, so the next click becomes the fight
		// step.
		magnify.sizeDelta = new Vector2(200, 200);
		magnify.transform.position = fightPoint.position;
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(() =>
        {
            EventManager.fire(Constants.ZCEvent.UI_Click_Fight.ToString());
            magnify.gameObject.SetActive(false);
            PlayerSave.Ins.SetInt("firstTimePlay", 1);
        });

        EventManager.fire(Constants.ZCEvent.OnQuickPlay.ToString(), 1);
    }
}
