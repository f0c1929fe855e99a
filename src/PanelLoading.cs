/*
 * Loading panel: on start it takes the scene name from its first open argument and hands it to
 * SceneManager.Instance.LoadSceneAsync with a null second argument. Clicks are only forwarded to
 * the base class.
 */
using FenraTo.UI;
using UnityEngine;

public class PanelLoading : BaseUI
{

    private string sceneName;

    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.panel;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.PanelLoading;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }



    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
    }



    private void Init()
    {
        sceneName = SceneArgs[0].ToString();

        SceneManager.Instance.LoadSceneAsync(sceneName, null);
    }
}
