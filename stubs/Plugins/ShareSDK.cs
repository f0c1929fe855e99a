// Stand-in for ShareSDK (cn.sharesdk.unity3d), the sharing service: a plain stand-in that answers
// each share half a second later and never posts anywhere.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        WeChat = 22,
        WeChatMoments = 23,
        QQ = 24
    }

    public enum ContentType
    {
        Auto = 0,
        Text = 1,
        Image = 2,
        Webpage = 4
    }

    public enum ResponseState
    {
        Begin,
        Success,
        Fail,
        Cancel
    }

    public class ShareContent
    {
        internal readonly Hashtable fields = new Hashtable();

        public void SetText(string text) { fields["text"] = text; }
        public void SetImagePath(string imagePath) { fields["imagePath"] = imagePath; }
        public void SetImageUrl(string imageUrl) { fields["imageUrl"] = imageUrl; }
        public void SetUrl(string url) { fields["url"] = url; }
        public void SetShareType(ContentType type) { fields["type"] = (int)type; }
    }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);

        public EventHandler shareHandler;
        [NonSerialized] private readonly List<Tuple<int, float, PlatformType, ShareContent>> pending = new List<Tuple<int, float, PlatformType, ShareContent>>();
        [NonSerialized] private int reqID;

        public int ShareContent(PlatformType platform, ShareContent content)
        {
            reqID++;
            pending.Add(Tuple.Create(reqID, Time.time + 0.5f, platform, content));
            return reqID;
        }

        /// <summary>
        /// Success with the shared fields, or Fail when there is neither an image file that exists
        /// nor an http(s) image address.
        /// </summary>
        private void Update()
        {
            foreach (Tuple<int, float, PlatformType, ShareContent> share in pending.FindAll(p => p.Item2 <= Time.time))
            {
                pending.Remove(share);
                Hashtable fields = share.Item4.fields;
                string path = fields["imagePath"] as string;
                string url = fields["imageUrl"] as string ?? "";
                bool ok = (path != null && File.Exists(path)) || url.StartsWith("http://") || url.StartsWith("https://");
                var result = ok ? (Hashtable)fields.Clone() : new Hashtable { { "msg", "no image to share" } };
                if (shareHandler != null)
                {
                    // Only Success or Fail is ever reported here; the real ShareSDK also reports
                    // Cancel when the user leaves the share without sending it.
                    shareHandler(share.Item1, ok ? ResponseState.Success : ResponseState.Fail, share.Item3, result);
                }
            }
        }
    }

    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return LitJson.JsonMapper.ToJson(json);
        }
    }
}
