using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

namespace server
{
    /// <summary>
    /// HTTP requests, run as coroutines by the caller. An address that starts with "/" is taken on
    /// the setting's server_url, read by Init.
    /// </summary>
    public class ServerMgr
    {
        public delegate void RequestDelegate(DataStruct data);

        public delegate void ImageDelegate(Texture2D texture);

        private static ServerMgr sInstance = null;

        public static ServerMgr GetInstance()
        {
            if (sInstance == null)
            {
                sInstance = new ServerMgr();
            }
            return sInstance;
        }

        private string mServerUrl = "";

        public void Init()
        {
            mServerUrl = datamanager.DataMgr.GetInstance().mSetting.server_url;
        }

        private string GetFullUrl(string url)
        {
            return url.StartsWith("/") ? mServerUrl + url : url;
        }

        /// <summary>
        /// A GET whose JSON reply is handed on with its "result". param, when given, is the query
        /// string. The game draws no loading overlay, so isShowLoading changes nothing here.
        /// </summary>
        public IEnumerator Request(string url, string param, RequestDelegate callback, bool isShowLoading)
        {
            UnityWebRequest request = UnityWebRequest.Get(GetFullUrl(url) + (param == null ? "" : "?" + param));
            yield return request.SendWebRequest();

            DataStruct data = new DataStruct();
            JSONNode json = request.error == null ? JSONNode.Parse(request.downloadHandler.text) : null;
            if (json != null)
            {
                data.resultRequest = ResultRequest.R_SUCCESS;
                data.result = json["result"];
            }
            else
            {
                data.resultRequest = ResultRequest.R_ERROR;
                Debug.Log("Request failed: " + url + " " + request.error);
            }
            if (callback != null)
            {
                callback(data);
            }
        }

        /// <summary>
        /// The callback gets the image, or null when it could not be loaded.
        /// </summary>
        public IEnumerator DownloadImageFromUrl(string url, ImageDelegate callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(GetFullUrl(url));
            yield return request.SendWebRequest();

            Texture2D texture = new Texture2D(2, 2);
            bool isLoaded = request.error == null && texture.LoadImage(request.downloadHandler.data);
            callback(isLoaded ? texture : null);
        }
    }
}
