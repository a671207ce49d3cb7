/*
 * Carries an event's sender transform and payload, and provides the hierarchy tests that handlers
 * use to accept only events from their own gun. The parent, sibling and child tests compare direct
 * parents only. The same-weapon test compares the nearest ancestors tagged "weapon".
 */
using UnityEngine;

public class EventMessage
{
    public Transform sender;
    public object data;

    #region Common
    internal static bool IsEventComeFromParent(Transform child, object obj)
    {
        EventMessage msg = obj as EventMessage;
        if (msg.sender == child.parent)
        {
            return true;
        }
        return false;
    }

    internal static bool IsEventComeFromSibling(Transform child, object obj)
    {
        EventMessage msg = obj as EventMessage;
        //Must be 2 levels grandpa->parent->child
        if (msg.sender.parent == child.parent)
        {
            return true;
        }
        return false;
    }

    internal static bool IsEventComeFromChild(Transform parent, object obj)
    {
        EventMessage msg = obj as EventMessage;

        if (msg.sender.parent == parent)
        {
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Walks upward starting at the transform itself and returns the first object whose tag
    /// matches. It returns null once it passes the root without a match.
    /// </summary>
    private static GameObject FindMasterGameObjectTag(Transform child, string tag)
    {
        if (child.tag == tag)
        {
            return child.gameObject;
        }
        if (child.parent == null)
        {
            return null;
        }
        if (child.parent.tag == tag)
        {
            return child.parent.gameObject;
        }
        return FindMasterGameObjectTag(child.parent, tag);
    }

    public static bool IsComeFromSameWeapon(Transform currentTrans, object data)
    {
        EventMessage msg = data as EventMessage;
        string tag = "weapon";
        // If neither transform has a "weapon"-tagged ancestor, both lookups return null and the
        // test returns true.
        GameObject thisParent = FindMasterGameObjectTag(currentTrans, tag);
        GameObject sender = FindMasterGameObjectTag(msg.sender, tag);

        return thisParent == sender;
    }
    #region Factory

    public static EventMessage Create(Transform sender, object data = null)
    {
        return new EventMessage() {sender = sender, data = data};
    }

    #endregion

    public static GunProperties GetGunProp(object data)
    {
        // The explicit cast throws if the payload is something other than GunProperties. A null
        // payload yields null.
        return (GunProperties) (data as EventMessage).data;
    }
}
