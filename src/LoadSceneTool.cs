/*
 * Shows a persistent loading overlay and loads a scene asynchronously behind it. ShowLoadFadeTool
 * resets progress, turns the overlay on, sets the title and clears popups. InitLoadSceneFadeTool
 * starts the LoadSceneAsyn coroutine, which writes a 0 to 1 value into _process. Update copies
 * _process into the bar and rotates tips, but only while _isActive. CloseSelf hides the overlay
 * once activation is allowed, and the "Only" tag check in Awake keeps a single instance alive
 * across scene changes.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/// <summary>
/// 场景过渡类
/// </summary>
public class LoadSceneTool : MonoBehaviour
{
    public static LoadSceneTool instance;
    public GameObject loadSceneFadeObj = null;
    public Image processBar = null;
    public Text sceneNameText = null;
    public Text loadSceneNoticeText = null;
    private bool _isActive = false;
    private float _startTime = 0;
    private float _process = 0;

    //多少秒内切换加载提示
    public float noticeChangeTime = 10f;

    void Awake( )
    {
        // Looks up an object named LoadSceneTool; if that one already carries the Only tag, a kept
        // copy exists, so this duplicate destroys itself.
        if( GameObject.Find( "LoadSceneTool" ).CompareTag( "Only" ) )
        {
            Destroy( gameObject );
        }
        else
        {
            gameObject.tag = "Only";
            instance = this;
            DontDestroyOnLoad( gameObject );
        }
    }

    /// <summary>
    /// 显示加载界面
    /// </summary>
    public void ShowLoadFadeTool( string sceneName )
    {
        _isActive = true;
        // Starting at noticeChangeTime makes the first Update pick a tip at once instead of
        // waiting a full interval.
        _startTime = noticeChangeTime;

        _process = 0f;
        loadSceneFadeObj.SetActive( true );

        //是游戏场景
        if( sceneName.Contains( "FightScene" ) )
        {
            // The title comes from the level data entry indexed by the currently selected level.
            sceneNameText.text = LoadConfigTool.instance.dataHolder.levelUnlockData.allLevelData[PlayerSaveManager.instance.CurrentSelectLevel].name;
            if(GoogleAnalyticsV4.getInstance() != null)
            {
                GoogleAnalyticsV4.getInstance().LogScreen(new AppViewHitBuilder()
                    .SetScreenName(sceneNameText.text));
            }
            else
            {
                Debug.Log("<color=red>GoogleAnalyticsV4 not found</color>");
            }

        }
        //非游戏场景
        else
        {
            sceneNameText.text = "Menu";
        }

        PopNoticeUIManager.instance.ClearAll();
    }

    /// <summary>
    /// 启动切换场景功能
    /// </summary>
    public void InitLoadSceneFadeTool( string sceneName )
    {
        StartCoroutine( LoadSceneAsyn( sceneName) );
    }

    /// <summary>
    /// 关闭自身
    /// </summary>
    public void CloseSelf( )
    {
        loadSceneFadeObj.SetActive( false );
        _isActive = false;
    }

    void Update( )
    {
        if( _isActive )
        {
            if( _startTime >= noticeChangeTime )
            {
                _startTime = 0;
                //排除技能使用教程
                loadSceneNoticeText.text = GetNoticeText( UnityEngine.Random.Range( 0, 4 ) );
            }

            _startTime += Time.deltaTime;

            processBar.fillAmount = _process;

        }
    }

    public string GetNoticeText( int textNum )
    {
        switch( textNum )
        {
            case 0:
                return "Tips: You must collect skill card before you use";
            case 1:
                return "Tips: Drag skill to target and release";
            case 2:
                return "Tips: All skill does not affect building";
            case 3:
                return "Tips: Orc must die";
            default:
                return string.Empty;
        }
    }

    IEnumerator LoadSceneAsyn( string sceneName )
    {
        float displayProgress = 0;
        int toProgress = 0;
        //异步场景
        AsyncOperation op = SceneManager.LoadSceneAsync( sceneName );
        //开启场景跳转控制
        op.allowSceneActivation = false;
        // While allowSceneActivation is false, Unity holds progress at 0.9, so this loop ends
        // there; each frame the shown value climbs one point toward the real one, e.g. real 0.45
        // gives toProgress 45 and steps 1, 2 … 45, leaving _process at 0.45.
        while( op.progress < 0.9f )
        {
            //将进度转换成百分比
            toProgress = (int)(op.progress * 100);
            while( displayProgress < toProgress )
            {
                ++displayProgress;
                //改变UI进度百分比
                _process = displayProgress / 100;
                yield return new WaitForEndOfFrame();
            }
            yield return null;
        }
        // Finishes the bar from 90 to 100 one step per frame before allowing activation.
        toProgress = 100;
        while( displayProgress < toProgress )
        {
            ++displayProgress;
            //改变UI进度百分比
            _process = displayProgress / 100;
            yield return new WaitForEndOfFrame();
        }
        //可以跳转场景了
        op.allowSceneActivation = true;
        CloseSelf();

    }



}
