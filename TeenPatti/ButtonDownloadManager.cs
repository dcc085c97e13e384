using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using TeenPatti.Structs;

/// <summary>
/// Downloads button zips one at a time in FIFO order and extracts each into its own folder under
/// the persistent data path.
/// </summary>
public class ButtonDownloadManager
{   
    public int DownloadableBtnCnt = -1;
    private static ButtonDownloadManager instance ;
    public string ButtonName {
        get;
        private set;
    }
    public string ZipName {
        get;
        private set;
    }
    public string ButtonHash {
        get;
        private set;
    }


    public int ThemeIndex {
        get;
        private set;
    }

    public string ThemeCategoryName {
        get;
        private set;
    }

    public bool IsDownloading {
        get;
        private set;
    }

    public long BytesReceived { get; private set; }


    private Queue<TeenPattiButtonsOrderStruct> buttonDownloadQueue;
    
    public EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs, CustomReadCompletedEventArgs>> OnDownloadButtonCompleted;
    
    public bool updateOrder = false;

    private string appPath;
    private bool cancelDownload = false;
    private ButtonDownloadManager ()
    {
        appPath = Application.persistentDataPath;       
        buttonDownloadQueue = new Queue<TeenPattiButtonsOrderStruct>(); 
        DownloadableBtnCnt = -1;
    }



    public static ButtonDownloadManager Instance
    {
        get
        {
            if (instance == null)
                instance = new ButtonDownloadManager();
            return instance;
        }
        private set { }
    }

    
    private WebClient client;
    private Stream currentDownloadStream;
    public void EnqueDownloadQueue(TeenPattiButtonsOrderStruct data) {
        buttonDownloadQueue.Enqueue (data);
        ProcessDownloadQueue ();
    }

    public void ProcessDownloadQueue() {
        // While a download runs, orders stay queued. The completion callback calls this again to
        // start the next one.
        if (IsDownloading) {
            return;
        }
        lock (buttonDownloadQueue)
        {    
            if(buttonDownloadQueue.Count > 0)
            {
                TeenPattiButtonsOrderStruct data = buttonDownloadQueue.Dequeue ();
                DownloadButton (data);
            }
        }
    }

    /*
     * To have the button files downloaded in the background. As these files would have to be downloaded if they aren't available
     * this method creates a web client object and then hits to the button url for the fiels to be downloaded, a callback is registered 
     * to return after the completion of the file download.
     */
    public void DownloadButton(TeenPattiButtonsOrderStruct order) {
        try 
        {
            ThemeIndex = order.buttonIndex;
            ButtonName = order.buttonType.ToString();
            ZipName = order.zipName.ToString();
            ButtonHash = order.imgHash;

            //reset bytes receive - it used to get progress
            BytesReceived = 0;

            // Any previous client is disposed before a new one replaces it.
            if(client != null)
            {
                client.Dispose();
                client = null;
            }

            client = new WebClient();            
            client.OpenReadCompleted += new OpenReadCompletedEventHandler(DownloadDataCompleted);
            client.OpenReadAsync(new System.Uri(order.imgUrl, UriKind.Absolute));

            // Set only after OpenReadAsync returns. If anything above throws, the exception is
            // swallowed, the flag stays false and this order is not requeued.
            IsDownloading = true;

        } catch(Exception) {
        }
    }

    void DownloadDataCompleted(System.Object sender, OpenReadCompletedEventArgs e) {
        int cnt = 0;
        WebClient client = sender as WebClient;
        if (client != null)
        {
            // Unsubscribing keeps a reused client from calling this handler twice.
            client.OpenReadCompleted -= DownloadDataCompleted;
        }
        CustomReadCompletedEventArgs args = new CustomReadCompletedEventArgs();
        if (e.Error == null && !e.Cancelled) {
            cnt++;
            
            long size = 0;
            long.TryParse(client.ResponseHeaders["Content-Length"], out size);
            currentDownloadStream = e.Result;
            byte[] data = StreamToByteArray(e.Result,size,args);
            // When Content-Length is absent or not a number, size stays 0, so only an empty body
            // would match. A cancelled read returns null and skips the write.
            if(data != null && data.Length == size)
            {
                string zipPath = appPath+"/"+ZipName + ".zip";
                string destFolder = appPath;
                if (IsWithinFolder(zipPath, destFolder) && IsWithinFolder(Path.Combine(destFolder, ZipName), destFolder))
                {
                    if (!Directory.Exists(destFolder))
                    {
                        DirectoryInfo folder = Directory.CreateDirectory(destFolder);
                        folder.Attributes = FileAttributes.Directory;
                    }
                    
                    try
                    {
                        FileHelper.WriteAllBytes(zipPath, data);
                        ExtractZipFile (zipPath, null , destFolder,ZipName);
                        // The count only goes down after both the write and the extraction
                        // succeed. It starts at -1 until something else assigns it.
                        DownloadableBtnCnt = DownloadableBtnCnt - 1;
                    } catch(Exception ex) {
                        Debug.LogError("Downloading error " + ex);
                        args.Error = true;
                    }
                }
            }

            if (currentDownloadStream != null) {
                currentDownloadStream.Close ();
                currentDownloadStream = null;
            }

        }

        if(OnDownloadButtonCompleted != null){
            OnDownloadButtonCompleted.Invoke(sender, new GenericEventArgs2<OpenReadCompletedEventArgs,CustomReadCompletedEventArgs>(e,args));
        }
        client.Dispose ();
        client = null;
        // IsDownloading must be cleared before ProcessDownloadQueue, or the guard there would stop
        // the next queued order from starting.
        IsDownloading = false;
        ProcessDownloadQueue ();
    }

    public byte[] StreamToByteArray(Stream input,long totalByte, CustomReadCompletedEventArgs args)
    {
        // Reads in 16 KB chunks and updates BytesReceived after each chunk for progress reporting.
        byte[] buffer = new byte[16384]; 
        using (MemoryStream ms = new MemoryStream())
        {
            BytesReceived = 0;
            int read;
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                ms.Write(buffer, 0, read);
                BytesReceived += read;
            }

            // Cancellation is checked only after the whole stream has been read. The flag is reset
            // here so the next download is not cancelled too.
            if (cancelDownload) {
                input.Close ();
                input = null;
                args.Cancelled = true; 
                cancelDownload = false;
                return null;
            } else {
                input.Close ();
                input = null;
                return ms.ToArray();
            }
        }
    }


    public bool IsButtonDownloadingInProgress() {
        return IsDownloading;
    }

    public void StopButtonDownloading() {

        if (client != null) {
            client.CancelAsync ();
        }

        // The flag is set only while a download is active, so a stop with nothing running cannot
        // cancel the next download.
        if (IsDownloading) {
            cancelDownload = true;
        }

        if (currentDownloadStream != null) {
            currentDownloadStream.Close ();
        }

        IsDownloading = false;
    }

    /***
     * This function unzip the downloaded zip file to the application persistent location. These files are stored in folders with id as the folder name.
     * 
     * @archiveFilenameIn contains the complete path to the zip file
     * @password has the password for the zip file if any
     * @outFolder is the location where the zip contents have to be extracted
     * @zipName is the name of the id folder where the files have to be dumped in
     */
    private void ExtractZipFile(string archiveFilenameIn, string password, string outFolder,string zipName) {
        ZipFile zf = null;
        try
        {
            FileStream fs = File.OpenRead(archiveFilenameIn);
            zf = new ZipFile(fs);
            if (!String.IsNullOrEmpty(password))
            {
                zf.Password = password;     // AES encrypted entries are handled automatically
            }
            foreach (ZipEntry zipEntry in zf)
            {
                if (!zipEntry.IsFile)
                {
                    continue;           // Ignore directories
                }
                string entryFileName = zipEntry.Name.ToLower();
                // Path.GetFileName drops any folders inside the archive, so every file lands
                // directly in the zipName folder. Entries with the same file name in different
                // archive folders overwrite each other.
                string path = zipName + "/" + Path.GetFileName(entryFileName);
                // Optionally match entrynames against a selection list here to skip as desired.
                // The unpacked length is available in the zipEntry.Size property.
                byte[] buffer = new byte[4096];     // 4K is optimum
                Stream zipStream = zf.GetInputStream(zipEntry);

                // Manipulate the output filename here as desired.
                string fullZipToPath = Path.Combine(outFolder, path);
                // Entries whose resolved path falls outside outFolder are skipped, not extracted.
                if (!IsWithinFolder(fullZipToPath, outFolder))
                {
                    continue;
                }
                string directoryName = Path.GetDirectoryName(fullZipToPath);
                if (directoryName.Length > 0)
                    Directory.CreateDirectory(directoryName);

                // Unzip file in buffered chunks. This is just as fast as unpacking to a buffer the full size
                // of the file, but does not waste memory.
                // The "using" will close the stream even if an exception occurs.
                using (FileStream streamWriter = File.Create(fullZipToPath))
                {
                    StreamUtils.Copy(zipStream, streamWriter, buffer);
                }
            }
        }
        finally
        {
            if (zf != null)
            {
                // With IsStreamOwner set, Close also closes the FileStream opened above.
                zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                zf.Close(); // Ensure we release resources
            }
        }

    }

    /// <summary>
    /// Resolves both paths to absolute form and adds a trailing separator to the root, so a sibling
    /// such as "/data/appx/a" does not pass as inside "/data/app". Example: folder "/data/app" and
    /// path "/data/app/../etc/x" resolve to root "/data/app/" and "/data/etc/x", which fails the
    /// prefix test. The comparison is ordinal and case-sensitive.
    /// </summary>
    private static bool IsWithinFolder(string path, string folder)
    {
        string root = Path.GetFullPath(Path.Combine(folder, "."));
        root = root.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string full = Path.GetFullPath(path);
        return full.StartsWith(root, StringComparison.Ordinal);
    }
}
