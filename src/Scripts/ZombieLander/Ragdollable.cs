/*
 * Makes every child rigidbody kinematic in Start so animation drives the body; Begin hands them
 * all to physics at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ragdollable : MonoBehaviour {

    List<Rigidbody> listRids;

    void Start()
    {
        listRids = new List<Rigidbody>(GetComponentsInChildren<Rigidbody>());

        foreach (Rigidbody rid in listRids)
        {
            rid.isKinematic = true;
        }
    }


	/// <summary>
	/// Begin ragdoll and apply defined force to first rigidbody having name match applyRidNames.
	/// </summary>
	/// <param name="forceToApply"></param>
	/// <param name="applyRidNames"></param>
    public void Begin(Vector3 forceToApply, params string[] applyRidNames)
    {
        Rigidbody applyForceRid = null;
        foreach (Rigidbody rid in listRids)
        {
            rid.isKinematic = false;
            // Only the first rigidbody, in list order, whose name matches any given name gets the
            // impulse, and a zero force skips the search. With "Hip" and "ZC_Pelvis", whichever
            // comes first in the list wins.
            if (applyForceRid == null && forceToApply != Vector3.zero)
            {
                foreach (string name in applyRidNames)
                {
                    if (name == rid.name)
                    {
                        applyForceRid = rid;
                        break;
                    }
                }
            }
        }

        if (applyForceRid != null)
        {
            applyForceRid.AddForce(forceToApply, ForceMode.Impulse);
        }        
    }
}
