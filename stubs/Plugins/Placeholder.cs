// Stand-ins of the Unity store assets and SDKs the game imports.
namespace Prime31
{
}
