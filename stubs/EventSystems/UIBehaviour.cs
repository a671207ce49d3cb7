// Stand-in for UnityEngine.EventSystems.UIBehaviour and EventSystem (Unity UI, not available on .NET).
using UnityEngine;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
    }
}
