// Stand-in of the maker's native image picker plug-in (MelvizoImagePicker): there is no camera or
// gallery here. Showing the picker answers the object that asked, as the plug-in does when the player
// backs out: ImagePickerDidFinishPicking("Cancelled ..."), and there is no image path.
using UnityEngine;

public class MelvizoImagePicker
{
    public enum ImagePickerMediaType
    {
        MediaTypeImage
    }

    public enum ImagePickerType
    {
        ImagePickerTypeCameraFront,
        ImagePickerTypeCameraRoll
    }

    string mGameObjectName;

    public void CreateImagePicker(string gameObjectName)
    {
        mGameObjectName = gameObjectName;
    }

    public void DeleteImagePicker()
    {
        mGameObjectName = null;
    }

    public void SetMediaType(ImagePickerMediaType mediaType)
    {
    }

    public void SetPickerType(ImagePickerType pickerType)
    {
    }

    public void ShowImagePicker(string path, string fileName)
    {
        Debug.Log("MelvizoImagePicker: no camera or gallery on this device");
        GameObject go = mGameObjectName != null ? GameObject.Find(mGameObjectName) : null;
        if (go != null) go.SendMessage("ImagePickerDidFinishPicking", "Cancelled: no camera or gallery");
    }

    public string GetImagePath()
    {
        return null;
    }
}
