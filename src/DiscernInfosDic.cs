/*
 * Loads a tab-separated text table from Resources into a dictionary of DiscernInfo keyed by Id,
 * behind a lazily created singleton. The first read of Instance adds this component to a new
 * GameObject. Unity runs Awake during AddComponent, which stores the instance and calls Init, so
 * the table is already parsed when Instance returns. The first bad row ends parsing, and the rows
 * before it are kept.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 识别图信息
/// </summary>
public class DiscernInfosDic : MonoBehaviour
{
    private static DiscernInfosDic instance = null;

    private Dictionary<string, DiscernInfo> infoDic;

    /// <summary>
    /// 配置路径
    /// </summary>
    private string configPath = "Config/Discern";

    private DiscernInfosDic()
    {
        infoDic = new Dictionary<string, DiscernInfo>();
    }

    /// <summary>
    /// 单例
    /// </summary>
    public static DiscernInfosDic Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("_DiscernInfosDic").AddComponent<DiscernInfosDic>();
            }
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        Init();
    }

    void OnDestroy()
    {
        infoDic.Clear();
    }


    /// <summary>
    /// 根据ID获取配置信息
    /// </summary>
    /// <returns></returns>
    public DiscernInfo GetInfoBuyId(string id)
    {
        // Both checks only log warnings and never return early; the result always comes from
        // TryGetValue.
        if (infoDic == null || infoDic.Count == 0)
        {
            Debug.LogWarning("Get config 'DiscernInfos' failed! Dictionary is null");
        }

        if (!infoDic.ContainsKey(id))
        {
            Debug.LogWarning("Get config 'DiscernInfos' failed! Dictionary is not key  key: " + id);
        }

        // A missing id gives the type's default value.
        DiscernInfo value;
        infoDic.TryGetValue(id, out value);
        return value;
    }

    /// <summary>
    /// 获取字典
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, DiscernInfo> GetDic()
    {
        

        if (infoDic == null || infoDic.Count == 0)
        {
            Debug.LogWarning("Get config 'DiscernInfos' failed! Dictionary is null");
            // Returns null rather than an empty dictionary, while GetDicCount reports 0. Otherwise
            // callers get the live dictionary itself, so their changes show up in later lookups.
            return null;
        }

        return infoDic;
    }

    public int GetDicCount()
    {
        return infoDic.Count;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init()
    {
        //获取文件
        TextAsset textAsset = Resources.Load<TextAsset>(configPath);
        // Concatenating with "" turns a null asset into an empty string, so one check covers both
        // a missing file and an empty one.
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
        // Rows are split on '\n' only, so a '\r' from Windows line endings stays at the end of the
        // last field until Trim removes it.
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
                // A wrong column count stops all parsing. A blank line, such as the one after a
                // final newline, splits into a single field and ends the loop here too.
                Debug.LogError("Load config failed!    Incorrect length   line:" + num);
                return;
            }

            DiscernInfo info = new DiscernInfo();
            info.Id = arrList[0].Trim();
            info.Location = arrList[1].Trim();

            string targetType = arrList[2].Trim();
            // int.Parse throws on a non-numeric cell. "2" maps to Model; a value outside 0 to 2,
            // such as 5, leaves TargetType as new DiscernInfo set it.
            int type = int.Parse(targetType);
            switch (type)
            {
                case 0:
                    info.TargetType = EnumTargetType.Default;
                    break;
                case 1:
                    info.TargetType = EnumTargetType.ParticularsPanel;
                    break;
                case 2:
                    info.TargetType = EnumTargetType.Model;
                    break;
                default:
                    break;
            }

            info.Name = arrList[3].Trim();
            info.EnglishName = arrList[4].Trim();
            info.DiscernID = arrList[5].Trim();
            info.Des = arrList[6].Trim();
            info.AudionPath = arrList[7].Trim();

            if (infoDic.ContainsKey(info.Id))
            {
                // A repeated Id ends parsing, so this row and every later one are dropped.
                Debug.LogError("Add dictionary failed! The dictionary has the same key");
                return;
            }
            infoDic.Add(info.Id, info);
        }
    }

}
