/*
 * A notice-layer popup that shows the first scene argument as its text. It closes itself after two
 * seconds or when BtnClose is clicked.
 */
using FenraTo.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Notice001 : BaseUI
{
    private Text textInfo;
    public override EnumLayerType GetLayerType()
    {
        return EnumLayerType.Notice;
    }

    public override EnumUIType GetUIType()
    {
        return EnumUIType.Notice001;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Init();
    }

    protected override void OnClick(GameObject _listener, object _args, params object[] _params)
    {
        base.OnClick(_listener, _args, _params);
        OnClickButton(_listener);
    }

    /// <summary>
    /// Counted down by the deltaTime that BaseUI passes to OnUpdate. Close is requested once it
    /// reaches zero.
    /// </summary>
    private float closePanelTime = 2.0f;
    protected override void OnUpdate(float deltaTime)
    {
        base.OnUpdate(deltaTime);
        closePanelTime -= deltaTime;
        if(closePanelTime <= 0)
        {
            Close();
        }
    }

    private void Init()
    {
        textInfo = transform.Find("Panel/Image/Text").GetComponent<Text>();
        // With no scene arguments, the text keeps whatever the prefab holds.
        if (SceneArgs.Length >= 1)
        {
            string info = SceneArgs[0].ToString();
            textInfo.text = info;
        }
    }

    private void OnClickButton(GameObject click)
    {
        switch (click.name)
        {
            case "BtnClose":
                Close();
                break;
        }
    }
}
