// Stand-in of the Unity engine: the namespace the game imports.
namespace UnityEngine
{
}
