/*
 * Declares camera-capture events: completion passes a byte array and error passes a string, both
 * wrapped in GenericEventArgs.
 */
using System;

namespace ImagePickerLibrary
{
    public class CameraCaptureHelper
    {
        public event EventHandler<GenericEventArgs<byte[]>> OnCameraCaptureCompleted;

        public event EventHandler<GenericEventArgs<string>> OnCameraCaptureError;

        public void StartCameraCapture(int width, int height)
        {
        }
    }
}
