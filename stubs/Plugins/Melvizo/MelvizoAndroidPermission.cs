// Stand-in of the maker's native Android permission plug-in (MelvizoAndroidPermission): as on a
// desktop, where no permission is needed, every request is answered granted.
using System;
using UnityEngine;

public class MelvizoAndroidPermission : MonoBehaviour
{
    public enum MelvizoAndroidPermissionEnum
    {
        ACCESS_FINE_LOCATION,
        CAMERA,
        WRITE_EXTERNAL_STORAGE
    }

    public event Action<bool> PermissionRequestCallback;

    public void GrantPermission(MelvizoAndroidPermissionEnum permission)
    {
        Debug.Log("MelvizoAndroidPermission: " + permission + " granted");
        if (PermissionRequestCallback != null) PermissionRequestCallback(true);
    }
}
