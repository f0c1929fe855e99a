/*
 * Loads a tab-separated table from Resources into a dictionary of TartgetDynamicInfo keyed by
 * KeyID, behind a lazily created singleton. The first read of Instance adds this component to a
 * new GameObject. Its Awake stores the instance and runs Init, which parses the file before
 * Instance returns. The first two lines are skipped, the second fixes the column count, and the
 * first bad row ends parsing while earlier rows are kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 识别图动画配置
/// </summary>
public class TartgetDynamicConfig : MonoBehaviour
{
    private Dictionary<string, TartgetDynamicInfo> infoDic;

    private static TartgetDynamicConfig instance = null;

    /// <summary>
    /// 配置路径
    /// </summary>
    private string configPath = "Config/TartgetDynamicConfig";


    private TartgetDynamicConfig()
    {
        infoDic = new Dictionary<string, TartgetDynamicInfo>();
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static TartgetDynamicConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("_TartgetDynamicConfig").AddComponent<TartgetDynamicConfig>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        Init();

    }

    /// <summary>
    /// 根据ID获取配置信息
    /// </summary>
    /// <returns></returns>
    public TartgetDynamicInfo GetInfoBuyID(string id)
    {
        TartgetDynamicInfo value;
        if (infoDic == null)
        {
            Debug.LogWarning("Get config failed! Dictionary is null!  Dictionary:" + infoDic);
        }
        // Both checks only warn; the lookup below still runs.
        if (!infoDic.ContainsKey(id))
        {
            Debug.LogWarning("Get config failed! Dictionary is not key!  key:" + id);
        }

        // A missing id gives the type's default value.
        infoDic.TryGetValue(id, out value);
        return value;
    }

    public int GetInfoConut()
    {
        return infoDic.Count;
    }

    public Dictionary<string, TartgetDynamicInfo> GetDic()
    {
        // An empty dictionary only gets a warning and is still returned. Callers receive the live
        // dictionary, so their edits affect later lookups.
        if (infoDic.Count == 0)
        {
            Debug.LogWarning("Get config failed! Dictionary is null!  Dictionary:" + infoDic);
        }

        return infoDic;
    }

    private void Init()
    {
        //获取文件
        TextAsset textAsset = Resources.Load<TextAsset>(configPath);
        // Adding "" turns a null asset into an empty string, so a missing file and an empty one
        // both end here with an empty dictionary.
        if (string.IsNullOrEmpty(textAsset + ""))
        {
            Debug.LogError("Load textAsset failed!   Path:" + configPath);
            return;
        }

        //解析
        Analysis(textAsset);
    }

    /// <summary>
    /// 解析配置
    /// </summary>
    /// <param name="textAsset"></param>
    private void Analysis(TextAsset textAsset)
    {
        //行数
        int num = 0;
        string str = textAsset + "";
        string[] lineinfo = str.Split('\n');

        //配置属性个数
        int arrlength = lineinfo[1].Split('\t').Length;

        //每一行的内容
        foreach (string oneline in lineinfo)
        {
            num++;
            if (num <= 2)
            {
                continue;
            }
            string[] arrList = oneline.Split('\t');

            //配置长度判断
            if (arrList.Length != arrlength)
            {
                Debug.LogError("Load config failed!    Incorrect length   line:" + num);
                return;
            }

            TartgetDynamicInfo info = new TartgetDynamicInfo();
            info.KeyID = arrList[0].Trim();
            info.ImgName = arrList[1].Trim();
            info.ResID = arrList[2].Trim();
            // Width and Height go through int.Parse, which throws on non-numeric text such as an
            // empty cell.
            info.Width = int.Parse(arrList[3].Trim());
            info.Height = int.Parse(arrList[4].Trim());

            if (infoDic.ContainsKey(info.KeyID))
            {
                // A repeated KeyID drops this row and every later row.
                Debug.LogError("Add dictionary failed! The dictionary has the same key  key:" + info.KeyID);
                return;
            }
            infoDic.Add(info.KeyID, info);

        }
    }
}
