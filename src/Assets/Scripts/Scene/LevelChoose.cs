/*
 * A button for one entry on a level-select screen. Init labels it with a level number, or with
 * "Zombie Massacre" when given -1, and a tap fires the matching event; from the frame after Start
 * the object bobs vertically in a ping-pong loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelChoose : MonoBehaviour
{
    CText txtLevel;
    bool isZombieMassacre = false;
    int level = 1;

    void Start()
    {
        var rect = GetComponent<RectTransform>();
        Invoker.invokeLaterFrame(delegate
        {
            LeanTween.moveLocalY(gameObject, 0, 1f).setLoopPingPong();
        });
		GetComponent<Button>().onClick.AddListener(delegate {
			if (isZombieMassacre) {
				EventManager.fire(Constants.ZCEvent.OnSelectZombieMassacre.ToString());
			} else {
				EventManager.fire(Constants.ZCEvent.OnChooseLevel.ToString(), level);
			}
		});
    }

    /// <summary>
    /// -1 marks the Zombie Massacre entry; level keeps its default there because that event carries
    /// no level.
    /// </summary>
    public void Init(int level) {
        if (level == -1) {
            isZombieMassacre = true;
            _GetTextLevel().SetText("Zombie Massacre", true);
        } else {
            this.level = level;
            _GetTextLevel().SetText("Level {0}", level + "");
        }
    }

    /// <summary>
    /// Looks up the label lazily, so Init works even if it is called before Start.
    /// </summary>
    CText _GetTextLevel()
    {
        if (txtLevel == null)
        {
            txtLevel = Utils.FindDeepChild(transform, "CText").GetComponent<CText>();
        }
        return txtLevel;
    }

    
}
