/*
 * Queues dealer archive downloads and runs them one at a time on a single lazily created instance.
 * Each download opens a WebClient read stream, reads all of it into memory, and keeps the result
 * only if its length matches Content-Length and the dealer name is a single plain folder name. The
 * archive is then written under the app's persistent data folder and extracted, and its hash is
 * recorded through MainThreadHelper. Started, progress and completed events let the UI follow
 * along, and the completed handler starts the next queued request. StopDealerDownloading sets a
 * flag that the read and completion paths turn into a cancelled result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using UnityEngine;

public class DealerDownloadManager
{
    static DealerDownloadManager instance;

    string appPath;

    /// <summary>
    /// Set by StopDealerDownloading and cleared once a read or its error handler reports the
    /// cancel.
    /// </summary>
    bool cancelDownload = false;

    WebClient client;
    Stream currentDownloadStream;

    public static DealerDownloadManager Instance {
        get {
            if(instance == null)
            {
                instance = new DealerDownloadManager();
            }
            return instance;
        }
        private set{}
    }

    public string DealerName
    {
        get;
        private set;
    }

    public string DealerUrl
    {
        get;
        private set;
    }

    internal long BytesReceived
    {
        get;
        private set;
    }

    public bool IsDownloading
    {
        get;
        private set;
    }

    Queue dealerQueue = new Queue();

    public EventHandler<GenericEventArgs1<string >> OnDownloadDealerStarted;

    public EventHandler<GenericEventArgs3<string, OpenReadCompletedEventArgs, CustomReadCompletedEventArgs >> OnDownloadDealerCompleted;

    public EventHandler<GenericEventArgs3<string, long, long >> OnDealerDownloadProgressChanged;

    private DealerDownloadManager()
    {
    }

    public void DownloadDealer(string url, string name)
    {
        // Stored so the completion handler builds its file paths from it.
        appPath = Application.persistentDataPath;

        DealerData data = new DealerData();
        data.dealerUrl = url;
        data.dealerName = name;
        dealerQueue.Enqueue (data);
        StartDealerDownloading ();
	}

    void StartDealerDownloading()
    {
        // Only one download runs at a time; the completion handler calls this again to take the
        // next queued item.
        if (IsDownloading)
        {
            return;
        }
        DealerData data;
        if (dealerQueue.Count > 0)
        {
            IsDownloading = true;
            BytesReceived = 0;
            data = (DealerData)dealerQueue.Dequeue();

            this.DealerName = data.dealerName;
            this.DealerUrl = data.dealerUrl;
            
            try
            {
                if (client != null)
                {
                    client.Dispose();
                    client = null;
                }
                client = new WebClient();
                client.OpenReadCompleted += OpenReadAsyncCompleted;
                client.DownloadProgressChanged += OnProgressChanged;
                client.OpenReadAsync(new Uri(data.dealerUrl, UriKind.Absolute));

                if (OnDownloadDealerStarted != null)
                {
                    OnDownloadDealerStarted(this, new GenericEventArgs1<string >(data.dealerName));
                }
            }
            catch(Exception ex)
            {
                // The dequeued request is not retried, and the queue waits for the next
                // DownloadDealer call.
                Debug.LogError("Downloading error " + ex);
                IsDownloading = false;
            }
        }
    }



    void OpenReadAsyncCompleted(object sender, OpenReadCompletedEventArgs e)
    {
        WebClient cl = sender as WebClient;
        if(cl != null)
        {
            cl.OpenReadCompleted -= OpenReadAsyncCompleted;
            cl.DownloadProgressChanged -= OnProgressChanged;
        }

        CustomReadCompletedEventArgs args = new CustomReadCompletedEventArgs();
        if (e.Error == null && !e.Cancelled)
        {
            long totalDownloadSize = 0;
            // A missing or bad header leaves the size at 0, so any non-empty download then fails
            // the length check and is not saved.
            long.TryParse(cl.ResponseHeaders ["Content-Length"], out totalDownloadSize);
            try
            {
            currentDownloadStream = e.Result;
            byte[] downloadedArray = StreamToByteArray(e.Result,totalDownloadSize, args);
            // The name check keeps DealerName to one path segment, so the zip and folder stay
            // inside the dealer folder.
            if(downloadedArray != null && downloadedArray.Length == totalDownloadSize && IsPlainFolderName(DealerName))
            {
                string zippedFilePath = appPath + "/" + AppData.DEALER_DOWNLOAD_FOLDER_NAME + "/" + DealerName + ".zip";
                string unzipFolderPath = appPath + "/" + AppData.DEALER_DOWNLOAD_FOLDER_NAME + "/" + DealerName;

                if (!Directory.Exists(unzipFolderPath))
                {
                    var directoryInfo = Directory.CreateDirectory(unzipFolderPath);
                    directoryInfo.Attributes = FileAttributes.Directory;
                }
                FileHelper.WriteAllBytes(zippedFilePath, downloadedArray);

                Util.ExtractZipFile(zippedFilePath, null, unzipFolderPath);

                // Copies are taken because DealerName and DealerUrl change when the next queued
                // download starts at the end of this handler.
                string savedDealerName = DealerName;
                string savedDealerUrl = DealerUrl;
                MainThreadHelper.Instance.RunOnUiThread(() =>
                {
                    AppSettings.Instance.SetDownloadedThemeHash(savedDealerName, savedDealerUrl);
                });

            }
            }
            catch (Exception ex)
            {
                // An error caused by a stop request is reported as a cancel instead of being
                // logged.
                if (cancelDownload)
                {
                    args.Cancelled = true;
                    cancelDownload = false;
                }
                else
                {
                    Debug.LogError("Downloading error " + ex);
                }
            }
            if (currentDownloadStream != null)
            {
                currentDownloadStream.Close();
                currentDownloadStream = null;
            }

        }
        else
        {
            Debug.LogError("Downloading error " + e.Error);
        }
        // Raised on success, error and cancel alike; listeners must check the OpenRead result and
        // args.Cancelled.
        if (OnDownloadDealerCompleted != null)
        {
            OnDownloadDealerCompleted(sender, new GenericEventArgs3<string, OpenReadCompletedEventArgs, CustomReadCompletedEventArgs>(DealerName, e, args));
        }
        cl.Dispose();
        cl = null;
        IsDownloading = false;
        BytesReceived = 0;
        StartDealerDownloading();
    }

    /// <summary>
    /// Examples: "gold" passes; "", "..", "a/b", "c:x" and names with characters invalid in file
    /// names fail.
    /// </summary>
    private static bool IsPlainFolderName(string name)
    {
        if (string.IsNullOrEmpty(name) || name == "." || name == "..")
        {
            return false;
        }
        if (name.IndexOf('/') >= 0 || name.IndexOf('\\') >= 0 || name.IndexOf(':') >= 0)
        {
            return false;
        }
        return name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;
    }

    /// <summary>
    /// Copies the stream in 16 KB chunks and raises a progress event with the running total after
    /// each chunk. The cancel flag is checked only after the loop, and a cancel returns null; the
    /// stream is closed on both paths.
    /// </summary>
    public byte[] StreamToByteArray(Stream input, long totalSize , CustomReadCompletedEventArgs args)
    {
        byte[] buffer = new byte[16 * 1024];
        using (MemoryStream ms = new MemoryStream())
        {
            BytesReceived = 0;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
                BytesReceived = BytesReceived + read;

                if (OnDealerDownloadProgressChanged != null)
                {
                    OnDealerDownloadProgressChanged(this, new GenericEventArgs3<string, long, long>(DealerName, BytesReceived, totalSize));
                }
            }

            if (cancelDownload)
            {
                input.Close();
                input = null;
                args.Cancelled = true;
                cancelDownload = false;
                return null;
            }

            input.Close();
            input = null;

            return ms.ToArray();
        }
    }

    public bool IsDealerDownloadingInProgress()
    {
        return IsDownloading;
    }

    /// <summary>
    /// Closing the current stream makes the running read stop, and the completion handler then
    /// reports the cancel.
    /// </summary>
    public void StopDealerDownloading()
    {
        if (client != null)
        {
            client.CancelAsync();
        }
        if (IsDownloading)
        {
            cancelDownload = true;
        }
        if (currentDownloadStream != null)
        {
            currentDownloadStream.Close();
        }
        IsDownloading = false;
    }

    private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e)
    {
        BytesReceived += e.BytesReceived;

        if (OnDealerDownloadProgressChanged != null)
        {
            OnDealerDownloadProgressChanged(sender, new GenericEventArgs3<string, long, long>(DealerName, BytesReceived, e.TotalBytesToReceive));
        }
    }

}

/// <summary>
/// One queued request: the archive URL and the dealer name that names its folder.
/// </summary>
class DealerData {
    public string dealerUrl;
    public string dealerName;
}
