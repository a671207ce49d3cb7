// Stand-in for UnityEngine.Canvas (Unity engine, not available on .NET; a plain component, nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}
