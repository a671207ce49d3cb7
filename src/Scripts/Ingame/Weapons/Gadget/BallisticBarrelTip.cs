using UnityEngine;

public class BallisticBarrelTip : MonoBehaviour
{
    private GameObject flareGO;
    private Object resBullet;
    private Object resBulletHole;

    private LineRenderer currentLineRenderer;
    /// <summary>
    /// Color.blue marks the end color as not yet captured. The first tracer replaces it with the
    /// prefab's own end color, and ReuseBullet restores that color on each line it returns to the
    /// pool.
    /// </summary>
    private Color originalLineColor = Color.blue;
    /// <summary>
    /// Set through RenderBullet. When false, a shot shows only the flare and draws no tracer line.
    /// </summary>
    private bool renderBallisticBullet = true;

    void Start()
    {
        // The flare becomes a child at local origin and scale one, so it follows the tip wherever
        // the gun moves.
        flareGO = Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunFlare.ToString())) as GameObject;
        flareGO.transform.SetParent(transform);
        flareGO.transform.localPosition = Vector3.zero;
        flareGO.transform.localScale = Vector3.one;
        flareGO.SetActive(false);
        resBullet = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.BulletLine.ToString());
        resBulletHole = ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.BulletHole.ToString());
        // The pools start with 5 tracer lines and 15 bullet holes.
        Pool.initPool(resBullet, 5);
        Pool.initPool(resBulletHole, 15);

        EventManager.registerIfNotRegister(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.registerIfNotRegister(Constants.ZCEvent.BulletHitWall.ToString(), OnBulletHitWall);
    }

    public void RenderBullet(bool render)
    {
        renderBallisticBullet = render;
    }

    private void OnBulletHitWall(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        GunProperties prop = EventMessage.GetGunProp(obj);

        // When the tracer's raycast missed, the hit is left at its default with a null collider,
        // so no hole is placed.
        if (prop.rayCastHit.collider != null)
        {
            GameObject bulletHole = Pool.getGameObject(resBulletHole);
            // The hole is pushed 0.01 units along the surface normal so it sits just off the
            // surface. LookAt toward point plus normal then turns it to face along that normal.
            bulletHole.transform.position = prop.rayCastHit.point + prop.rayCastHit.normal * 0.01f;
            bulletHole.transform.LookAt(prop.rayCastHit.point + prop.rayCastHit.normal);
            // Each hole goes back to the pool 5 seconds after it is placed.
            Invoker.invoke((goToReused) =>
            {
                Pool.putBackInPool(resBulletHole, goToReused as GameObject);
            }, 5f, bulletHole);

            // Parenting to the hit collider makes the hole move with the object it landed on.
            bulletHole.transform.SetParent(prop.rayCastHit.collider.transform);

        }
    }

    private void OnBulletThroughFilter(object obj)
    {
        if (!EventMessage.IsComeFromSameWeapon(transform, obj))
        {
            return;
        }

        flareGO.SetActive(true);
        // The flare is switched off on a later frame, so it shows for a single frame per shot.
        Invoker.invokeLaterFrame(delegate 
        {
            flareGO.SetActive(false);
        });

        if (renderBallisticBullet)
        {
            Ray ray = (Ray) (obj as EventMessage).data;
            Vector3 bulletEnd = ray.origin + ray.direction * 5;

            currentLineRenderer = Pool.getGameObject(resBullet).GetComponent<LineRenderer>();
            #region Set original color
            if (originalLineColor == Color.blue)//DEFAULT
            {
                originalLineColor = new Color(currentLineRenderer.endColor.r, currentLineRenderer.endColor.g,
                    currentLineRenderer.endColor.b,
                    currentLineRenderer.endColor.a);
            }
            #endregion
            currentLineRenderer.SetPositions(new Vector3[] {transform.position, bulletEnd});
            // This local copy lets the tween's callbacks keep this shot's renderer even after a
            // later shot overwrites currentLineRenderer.
            LineRenderer line = currentLineRenderer;
            // Fades endColor from its current value toward startColor over 0.2 seconds, then hands
            // the line to ReuseBullet.
            LeanTween.value(currentLineRenderer.gameObject, delegate(Color color)
            {
                line.endColor = color;
            }, currentLineRenderer.endColor, currentLineRenderer.startColor, 0.2f)
                .setOnComplete((bulletToReused) =>
                {
                    ReuseBullet(bulletToReused as LineRenderer);
                }, currentLineRenderer);
        }
    }

    void OnDestroy()
    {
        EventManager.removeListener(Constants.ZCEvent.OnBulletThroughFilter.ToString(), OnBulletThroughFilter);
        EventManager.removeListener(Constants.ZCEvent.BulletHitWall.ToString(), OnBulletHitWall);
    }

    private void ReuseBullet(LineRenderer bulletToReused)
    {
        // Resetting endColor here means the next shot that takes this line starts from the
        // captured color rather than the faded one.
        Pool.putBackInPool(resBullet, bulletToReused.gameObject);
        bulletToReused.endColor = originalLineColor;
    }
}
