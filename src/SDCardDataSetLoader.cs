/*
 * Sets up Vuforia image targets from a dataset XML in StreamingAssets. Start collects the
 * ImageTarget names, instantiates a VideoManager copy for each name containing "video_", and
 * raises the static initDone flag. Update then waits for initDone and Vuforia, loads and activates
 * the dataset once, and renames each object still named "New Game Object" to a collected name,
 * attaching tracking handlers. GetXML must run before LoadModel and Update, because both index
 * ModelName by ImageTargetCount.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Vuforia;
using System.Xml;

public class SDCardDataSetLoader : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares it, and it stays true once any instance has finished
    /// LoadModel.
    /// </summary>
    public static bool initDone = false;    //檢查遊戲物件是否有生成完成
    public GameObject VideoManager;

    //存放圖片識別名稱
    private List<string> ModelName = new List<string>();
    private DataSet m_Dataset;    //資料集
    private ObjectTracker tracker; //追蹤器
    private bool Bool_Loaded;       //用來確認是否讀取完資料集
    private string xmlPath;
    public string xmlName;
    private int ImageTargetCount;//抓取現數量
    void Start()//程式啟動時執行
    {
        //---清空陣列與數量---
        ModelName.Clear();
        ImageTargetCount = 0;
        //---------------------

        //---讀取xml檔案並存入ImageTarget數量---
        //抓取xml路徑
        xmlPath = Application.streamingAssetsPath + "/Vuforia/13Professions.xml";
        GetXML(xmlPath);
        LoadModel();
    }

    void Update()//不斷執行
    {
        if ((initDone) && (VuforiaRuntimeUtilities.IsVuforiaEnabled()) && (!Bool_Loaded))
        {
            if (m_Dataset == null)
            {
                tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                m_Dataset = tracker.CreateDataSet();
            }
            Bool_Loaded = m_Dataset.Load(xmlPath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE);
            // A dataset that failed to load is neither activated nor named; the next frame tries
            // again.
            if (!Bool_Loaded) return;
            tracker.ActivateDataSet(m_Dataset);
            // Names are handed out from the end of the list. With targets A, B, C, the first match
            // becomes C, then B, then A, in whatever order FindObjectsOfType returns objects.
            int num = ImageTargetCount;
            foreach (GameObject instance in FindObjectsOfType(typeof(GameObject)))
            {
                if (instance.name == "New Game Object")
                {
                    instance.name = ModelName[num - 1];
                    instance.AddComponent<TurnOffBehaviour>();
                    instance.AddComponent<DefaultTrackableEventHandler>();
                    num--;
                }
            }
        }
    }

    //---自動生成圖片識別---
    void LoadModel()
    {
        // Walks the names from last to first. Each "video_" name gets its own VideoManager
        // instance, named after it with a "(Clone)" suffix.
        for (int i = ImageTargetCount; i > 0; i--)
        {
            if (ModelName[i - 1].Contains("video_"))
            {
                print("video~~~~~~");
                GameObject model = Instantiate(VideoManager);
                model.name = ModelName[i - 1] + "(Clone)";
            }
        }
        initDone = true;
    }
    //---------------------

    //---讀取xml檔案並存入ImageTarget數量---
    private void GetXML(string path)
    {
        int count = 0;
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external entities or DTDs referenced by the file are not fetched.
        xmlDoc.XmlResolver = null;
        //抓取xml檔案
        xmlDoc.Load(path);
        // Only grandchildren of the QCARConfig root named ImageTarget are counted, and their name
        // attributes are kept in file order.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("QCARConfig").ChildNodes;
        foreach (XmlElement xle in nodeList)
        {
            Debug.Log("NAME :" + xle.Name);
            foreach (XmlElement xl in xle.ChildNodes)
            {
                if (xl.Name == "ImageTarget")
                {
                    count = count + 1;
                    Debug.Log("VALUE :" + xl.GetAttribute("name"));
                    ModelName.Add(xl.GetAttribute("name"));
                }
            }
        }
        Debug.Log(count);
        ImageTargetCount = count;
    }
    //---------------------

    IEnumerator LoadMainGameObject(string path)
    {
        WWW bundle = new WWW(path);
        yield return bundle;
        yield return Instantiate(bundle.assetBundle.mainAsset);
        // Unload(false) frees the bundle but keeps the assets already loaded for the instantiated
        // object.
        bundle.assetBundle.Unload(false);
    }

    public void BackButton()
    {
        // Loads the scene at build index 0.
        Application.LoadLevel(0);
    }
}
