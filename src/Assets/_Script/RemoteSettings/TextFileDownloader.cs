using System;
using System.Collections;
using UnityEngine;

// Downloads a text file; the callback gets its text, or string.Empty when the download failed.
public class TextFileDownloader : MonoBehaviour
{
    static TextFileDownloader ins;
    public static TextFileDownloader Ins { get { return ins; } }

    void Awake()
    {
        ins = this;
    }

    public void DownloadJson(string url, Action<string> onDone)
    {
        StartCoroutine(Download(url, onDone));
    }

    IEnumerator Download(string url, Action<string> onDone)
    {
        WWW www = new WWW(url);
        yield return www;
        onDone(www.error == null ? www.text : string.Empty);
    }
}
