// Stand-in for UniWebView, the web view: a plain stand-in that draws nothing. Load fetches the
// address over HTTP (the usual HTTP_PROXY setting applies) and reports on a later frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

public enum UniWebViewTransitionEdge
{
    None,
    Top,
    Left,
    Bottom,
    Right
}

public class UniWebView : MonoBehaviour
{
    public delegate void PageStartedDelegate(UniWebView webView, string url);

    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);

    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);

    public event PageStartedDelegate OnPageStarted;
    public event PageFinishedDelegate OnPageFinished;
    public event PageErrorReceivedDelegate OnPageErrorReceived;

    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
    [NonSerialized] internal bool visible;
    [NonSerialized] internal string url;
    [NonSerialized] private readonly List<string> history = new List<string>();
    [NonSerialized] private int index = -1;
    [NonSerialized] private Task<HttpResponseMessage> fetch;
    [NonSerialized] private int fetchFrame;

    public bool CanGoBack
    {
        get { return index > 0; }
    }

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        // Only a flag changes here: fade, edge and duration are ignored and completionHandler is
        // never called, whereas UniWebView calls it when the show transition ends. Hide behaves
        // the same way.
        visible = true;
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null)
    {
        visible = false;
        return true;
    }

    public void SetToolbarDoneButtonText(string text)
    {
    }

    /// <summary>
    /// This does nothing here, unlike UniWebView, which clears the web view's cache.
    /// </summary>
    public void CleanCache()
    {
    }

    public void Load(string url)
    {
        history.RemoveRange(index + 1, history.Count - index - 1);
        history.Add(url);
        index = history.Count - 1;
        Fetch(url);
    }

    public void GoBack()
    {
        if (CanGoBack)
        {
            index--;
            Fetch(history[index]);
        }
    }

    private void Fetch(string address)
    {
        url = address;
        if (OnPageStarted != null)
        {
            OnPageStarted(this, address);
        }
        fetch = client.GetAsync(address);
        fetchFrame = Time.frameCount;
    }

    /// <summary>
    /// Each frame gives the fetch up to 50 ms.
    /// </summary>
    private void Update()
    {
        if (fetch == null || Time.frameCount <= fetchFrame || !((IAsyncResult)fetch).AsyncWaitHandle.WaitOne(50))
        {
            return;
        }
        Task<HttpResponseMessage> done = fetch;
        fetch = null;
        if (done.Status == TaskStatus.RanToCompletion && OnPageFinished != null)
        {
            OnPageFinished(this, (int)done.Result.StatusCode, url);
        }
        else if (done.Status != TaskStatus.RanToCompletion && OnPageErrorReceived != null)
        {
            OnPageErrorReceived(this, -1, done.Exception == null ? "canceled" : done.Exception.GetBaseException().Message);
        }
    }
}
