/*
 * Downloads one theme archive at a time, saves it as a zip under the persistent data path and
 * unpacks it into a folder of the same name. DownloadTheme records the theme details and starts an
 * async read through a WebClient. DownloadDataCompleted copies the response into memory, writes
 * and extracts it, records the theme hash on the UI thread and then raises
 * OnDownloadThemeCompleted with cancelled or error flags. StopThemeDownloading sets a flag and
 * closes the shared stream so the copy loop ends early, and progress is reported both from the
 * client and from that loop.
 */
using System.Net;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using System;
using System.Linq;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

/// <summary>
/// Carries the outcome flags for OnDownloadThemeCompleted; all three start false, and only
/// Cancelled and Error are set in this code.
/// </summary>
public class CustomReadCompletedEventArgs				//Redefining the DownloadCompletedEvenArgs because the class uses abstract initializer. 
{
	internal bool Cancelled=false;
	internal bool Error=false;
	internal bool Completed=false;
}

public class ThemeDowloadManager
{
	public EventHandler<GenericEventArgs2<OpenReadCompletedEventArgs,CustomReadCompletedEventArgs>> OnDownloadThemeCompleted;
	public EventHandler<GenericEventArgs2<long, long>> OnThemeDownloadProgressCompleted;
	private string appPath;
	private WebClient client;
	private static ThemeDowloadManager instance;
	private Stream currentDownloadStream;
	private bool cancelDownload;
	
	private ThemeDowloadManager ()
	{
		appPath = Application.persistentDataPath;
	}

	public static ThemeDowloadManager Instance
	{
		get 
		{
			if(instance == null)
			{
				instance = new ThemeDowloadManager();
			}
			
			return instance;
		}
		private set
		{
			
		}
	}

	public string ThemeName{get; private set;}
	public string ThemeHash{get; private set;}
	public int ThemeIndex{get; private set;}
	public string ThemeCategoryName{get; private set;}

	public bool IsDownloading { get; private set; }

	public long BytesReceived { get; private set; }
	
	public void DownloadTheme(int index, VirtualTheme theme, string themeCatName)
	{
		ThemeIndex = index;
		// The same name conversion is used by DeleteTheme, so the zip and folder paths built from
		// ThemeName match on delete.
		ThemeName = Util.GetThemecontinuousName(theme.ThemeName);
		ThemeHash = theme.ThemeHash;
		ThemeCategoryName = themeCatName;

		BytesReceived=0;

		// Any previous client is disposed first, so at most one client is held by this manager.
		if(client != null) 
		{
			client.Dispose();
			client = null;
		}

		client = new WebClient();
		client.OpenReadCompleted += DownloadDataCompleted;
		client.DownloadProgressChanged += OnProgressChanged;

		client.OpenReadAsync(new Uri(theme.ThemeUrl, UriKind.Absolute));

		IsDownloading = true; 
	}

	private void DownloadDataCompleted(object sender, OpenReadCompletedEventArgs e)
	{
		//Sender is the object that triggered this handler
		//e - contains data about the completed event

		WebClient themeClient = sender as WebClient;
		if(themeClient != null)
		{
			themeClient.OpenReadCompleted -= DownloadDataCompleted;
			themeClient.DownloadProgressChanged -= OnProgressChanged;
		}

		CustomReadCompletedEventArgs args=new CustomReadCompletedEventArgs();

		if(e.Error == null && !e.Cancelled) 
		{
			try
			{
			long totalByte = 0;
			// If Content-Length is missing or unparsable, totalByte stays 0, so the length check
			// below fails for any non-empty body and nothing is written or extracted.
			long.TryParse(themeClient.ResponseHeaders["Content-Length"], out totalByte);
			currentDownloadStream=e.Result;
			byte[] data = StreamToByteArray(e.Result, totalByte, args) ;

			if(data != null && data.Length == totalByte) 
			{
				FileHelper.WriteAllBytes(appPath + "/" + ThemeName + ".zip", data);

				// Save details of completed download 
				string UnzipFile = appPath + "/" + ThemeName + ".zip";
				string folderName = appPath + "/" + ThemeName;

				if(!Directory.Exists(folderName))
				{
					DirectoryInfo di = Directory.CreateDirectory(folderName);
					di.Attributes = FileAttributes.Directory;
				}

				// The hash is recorded only after ExtractZipFile returns without throwing, and it
				// is queued through MainThreadHelper to run on the UI thread.
				Action action = () => { AppSettings.Instance.SetDownloadedThemeHash(ThemeName, ThemeHash); };
				ExtractZipFile(UnzipFile, null, folderName);
				MainThreadHelper.Instance.RunOnUiThread(action);
			}
			}
			catch(Exception ex)
			{
				Debug.LogError("Downloading error " + ex);
				// An exception caused by StopThemeDownloading closing the stream is reported as
				// Cancelled, and the flag is reset; any other exception is reported as Error.
				if(cancelDownload) { args.Cancelled=true; cancelDownload=false; } else args.Error=true;
			}

			if(currentDownloadStream!=null)
			{
				currentDownloadStream.Close();
				currentDownloadStream=null;
			}
		}
		else
		{
			Debug.LogError("Downloading error " + e.Error);
		}

		// Raised for success, cancellation, error and size mismatch alike; listeners must check e
		// and args to tell them apart.
		if(OnDownloadThemeCompleted != null)
		{
			OnDownloadThemeCompleted(sender, new GenericEventArgs2<OpenReadCompletedEventArgs,CustomReadCompletedEventArgs>(e,args));			//Calling event sending e to the method in Theme Manager
		}

		themeClient.Dispose();
		themeClient = null;

		IsDownloading = false; 
	}

	private void OnProgressChanged(object sender, DownloadProgressChangedEventArgs e) 
	{
		BytesReceived += e.BytesReceived;
		if(OnThemeDownloadProgressCompleted != null) 
		{
			OnThemeDownloadProgressCompleted(sender, new GenericEventArgs2<long, long>(BytesReceived, e.TotalBytesToReceive));
		}
	}

	public byte[] StreamToByteArray(Stream input, long totalByte, CustomReadCompletedEventArgs args)
    {
		// Copies in 16384-byte chunks; a 40000-byte body takes at least three reads (16384, 16384,
		// 7232), and cancelDownload is checked before each read.
		byte[] WebStreamByteArray = new byte[16384];

        using (MemoryStream ms = new MemoryStream())
        {
			// Resets the counter so progress during the copy counts only bytes read from this
			// stream.
			BytesReceived=0;
            int read;
			while (!cancelDownload && (read = input.Read(WebStreamByteArray, 0, WebStreamByteArray.Length)) > 0)
            {
                ms.Write(WebStreamByteArray, 0, read);
				BytesReceived+=read;
				if(OnThemeDownloadProgressCompleted != null)
				{
					OnThemeDownloadProgressCompleted(this, new GenericEventArgs2<long, long>(BytesReceived, totalByte));
				}
            }

			if(cancelDownload)
			{
				//Dispose it
				input.Close ();
                input = null;

				// A cancelled copy returns null, so DownloadDataCompleted skips the write and
				// extraction.
				args.Cancelled=true;
				cancelDownload=false;
				return null;

			}

			input.Close ();
            input = null;
	
            return ms.ToArray();
        }
    }

	public bool IsThemeDownloadingInProgress()
	{
		return IsDownloading;
	}

	public void StopThemeDownloading()
	{
		//It calls the Download data completed
		if(client != null)
		{
			client.CancelAsync();
		}


		// The flag is only set while a download is active, so a stop call when idle leaves the
		// next download unaffected.
		if(IsDownloading)
		cancelDownload=true;

		// Closing the stream makes a blocked Read return or throw, which ends the copy loop in
		// DownloadDataCompleted.
		if(currentDownloadStream!=null)
		{
			currentDownloadStream.Close();
		}

		IsDownloading = false; 
	}

	internal static void ExtractZipFile(string archiveFilenameIn, string password, string outFolder)
	{
		ZipFile zf = null;
		try 
		{
			FileStream fs = System.IO.File.OpenRead(archiveFilenameIn);
			zf = new ZipFile(fs);

			if (!String.IsNullOrEmpty(password))
			{
				zf.Password = password;
			}

			foreach (ZipEntry zipEntry in zf)
			{
				// Directory entries are skipped, because the folders are created from each file's
				// path below.
				if (!zipEntry.IsFile)
				{
					continue;
				}

				String entryFileName = zipEntry.Name;

				String fullZipToPath = Path.GetFullPath(Path.Combine(outFolder, entryFileName));
				// Entries whose combined path resolves outside outFolder, for example names
				// containing "../", are skipped.
				if (!IsInsideFolder(fullZipToPath, outFolder))
				{
					continue;
				}

				byte[] buffer = new byte[4096];
				Stream zipStream = zf.GetInputStream(zipEntry);

				string directoryName = Path.GetDirectoryName(fullZipToPath);
				if (directoryName.Length > 0)
					Directory.CreateDirectory(directoryName);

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
				// Makes Close also close the FileStream opened above, since that stream has no
				// other close.
				zf.IsStreamOwner = true;
				zf.Close();
			}
		}
	}

	private static bool IsInsideFolder(string fullPath, string folder)
	{
		// The trailing separator prevents prefix matches on sibling folders: with folder
		// "/data/theme", the path "/data/themeX/a.png" is rejected while "/data/theme/a.png"
		// passes.
		string baseDir = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		return fullPath.StartsWith(baseDir, StringComparison.Ordinal);
	}

	internal void DeleteTheme(string deleteTheme)
	{
		string deleteThemeName = Util.GetThemecontinuousName(deleteTheme);
		string DeleteFolderName = appPath + "/" + deleteThemeName;

		// The zip is deleted first, and the extracted folder is then removed with its contents
		// when it exists.
		File.Delete(DeleteFolderName + ".zip");

		if(Directory.Exists(DeleteFolderName))
			Directory.Delete (DeleteFolderName, true);
	}
}
