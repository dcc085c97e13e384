/*
 * Declares photo-choice completion and error events, with payloads wrapped in GenericEventArgs.
 */
using System;

namespace ImagePickerLibrary
{
    public class ImagePickerHelper
    {
        public event EventHandler<GenericEventArgs<byte[]>> OnChoosePhotoCompleted;

        public event EventHandler<GenericEventArgs<string>> OnChoosePhotoError;

        /// <summary>
        /// Parameter order is height then width, the reverse of StartCameraCapture.
        /// </summary>
        public void ChoosePhoto(int height, int width)
        {
        }
    }
}
