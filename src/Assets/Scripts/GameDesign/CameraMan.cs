/*
 * Drives a short camera cutaway when the nemesis appears. On NemesisSpawned the camera stores its
 * pose, flies to a point in front of the nemesis, and keeps looking at a CameraTarget that then
 * trails the nemesis. On NemesisLanded it shakes, waits a second, flies back to the stored pose
 * and fires Nemesis_CameraManFlewedBack.
 */
using UnityEngine;

public class CameraMan : MonoBehaviour
{
    public Camera currentCamera;
    public CameraTarget camTarget;
    GameObject nemesis;
    Vector3 snapBackPosition, snapBackDir;
    enum TargetType
    {
        Nemesis,
        Other,
        None
    }

    TargetType currentTargetType = TargetType.None;

    void Start()
    {
        EventManager.registerIfNotRegister(Constants.ZCEvent.NemesisLanded.ToString(), OnNemesisLanded);
        EventManager.registerIfNotRegister(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesStartedToDrop);
    }

    void OnNemesStartedToDrop(object obj)
    {
        GameObject go = (GameObject) obj;
        SetNemesisTarget(go, currentCamera.transform.position);
    }

    /// <summary>
    /// Returns the point 10 units from the nemesis on the player's side, at the player's height.
    /// For example, a player at (0,0,0) and a nemesis at (20,30,0), flattened to (20,0,0), give
    /// (10,0,0).
    /// </summary>
    Vector3 FindNemesisWatchPoint(Transform nemesisTrans, Vector3 playerPos)
    {
        Vector3 nemesisPos = nemesisTrans.position;
        nemesisPos.y = 0;
        Vector3 dir = (nemesisPos - playerPos).normalized;

        Vector3 playerViewPoint = nemesisPos + (-dir * 10f);        

        playerViewPoint.y = playerPos.y;

        return playerViewPoint;
    }

    void Update()
    {
        // LookAt runs every frame during the nemesis shot, so the camera tracks CameraTarget as it
        // moves.
        if (currentTargetType == TargetType.Nemesis)
        {
            currentCamera.transform.LookAt(camTarget.transform);
        }
    }

    public void Init(Camera camera)
    {
        this.currentCamera = camera;
    }

    public void SetNemesisTarget(GameObject nemesis, Vector3 playerViewPoint)
    {
        currentTargetType = TargetType.Nemesis;

        this.nemesis = nemesis;
        snapBackDir = currentCamera.transform.forward;
        snapBackPosition = currentCamera.transform.position;

        Vector3 camTargetPos = nemesis.transform.position;
        camTargetPos.y = playerViewPoint.y;
        camTarget.transform.position = camTargetPos;
        
        Vector3 watchPoint = FindNemesisWatchPoint(nemesis.transform, playerViewPoint);                        

        // Gravity on the nemesis is only enabled after the camera arrives, so it starts falling
        // once the shot is framed.
        LeanTween.move(currentCamera.gameObject, watchPoint, 1f).setOnComplete(() =>
        {
            camTarget.StartToFollow(nemesis);
            this.nemesis.GetComponent<Rigidbody>().useGravity = true;
        });
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.NemesisLanded.ToString(), OnNemesisLanded);
        EventManager.removeListener(Constants.ZCEvent.NemesisSpawned.ToString(), OnNemesStartedToDrop);
    }

    void OnNemesisLanded(object obj)
    {
        currentCamera.GetComponent<CameraShake>().ShakeCamera(1.5f, .05f);
        Invoker.invoke(() => {
            LeanTween.move(currentCamera.gameObject, snapBackPosition, 0.5f).setOnComplete(() => {
                // Clearing the target type stops Update from overriding the restored facing.
                currentCamera.transform.forward = snapBackDir;
                currentTargetType = TargetType.None;                                
                EventManager.fire(Constants.ZCEvent.Nemesis_CameraManFlewedBack.ToString(), null);
            });
        }, 1f);
    }
}
