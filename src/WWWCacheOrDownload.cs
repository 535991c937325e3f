/*
 * Loads a URL through a disk cache: a file under persistentDataPath named by MD5.GetMd5String of
 * the URL is read if it is at most 300 hours old, otherwise the URL is fetched. A coroutine on
 * MonoInstance waits for the request, saves successful downloads and deletes a cached file that
 * failed to load; callers read the WWW property.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using Utilities.Custom;
using Utilities;

public class WWWCacheOrDownload {
    private WWW www;

    public WWWCacheOrDownload(string url)
    {
        string persistentPath = Application.persistentDataPath;
		persistentPath += "/"+MD5.GetMd5String(url);

        bool web = false;
        bool exists = File.Exists(persistentPath);

        if (exists) {
            System.DateTime lastUpdated =  File.GetLastWriteTimeUtc(persistentPath);
            System.DateTime currentDate = System.DateTime.UtcNow;
            var hoursDifference = currentDate.Subtract(lastUpdated).TotalHours;
            // A file last written 301 hours ago (about 12.5 days) is treated as absent and
            // downloaded again.
            if (hoursDifference > 300) {
                exists = false;
            }
        }

        if (exists) {
            www = new WWW("file:///" + persistentPath);
        } else {
            web = true;
            www = new WWW(url);
        }

        MonoInstance.Instance.StartCoroutine(doLoad(www, persistentPath, web));
	}

	public WWW WWW {
		get{
			return www;
		}
	}

    private IEnumerator doLoad(WWW www, string filePath, bool web)
    {
        yield return www;
        if (www.error == null)
        {
            if (web)
            {
                File.WriteAllBytes(filePath, www.bytes);
            }
        } else {
            if (!web) {
                File.Delete(filePath);
            }
        }
    }
}
