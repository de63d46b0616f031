/*
 * Drives a loading panel for a resource update, built on NGUI widgets found by path under the
 * panel. Once Config supplies an UpdateResController, Update polls it every frame and turns its
 * download and unpacking progress into a rounded percentage. ReshapeProgress remaps that
 * percentage and ShowProgress eases the displayed value toward it, also deriving a KB counter from
 * the static totalSize. Show toggles visibility, reparents the panel and an optional lazily built
 * dimming cover, while Alert and Confirm pop up dialogs whose button handlers are replaced on each
 * call.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Math = System.Math;

public class UpdateLoadingPanel : MonoBehaviour
{
    /// <summary>
    /// Read only when the cover panel is first created, so later changes don't affect an existing
    /// cover.
    /// </summary>
    public float coverAlpha = 0.7f;
    private bool isFirst = true;
    private string mFullName;
    private int frame =30;
    private float realProgress = 0;
    private float shapedProgress = 0;
    private float showProgress = 0;
    private float showDownloadB = 0;
    // 父对象
    GameObject _parent;
    
    public bool isShowing = false;
    public bool isShowCoverPanel = false;
    /// <summary>
    /// Builds a slash-separated path from this object up to, but not including,
    /// GameUITools2.uiRoot, e.g. "Root/Panel/" style with a trailing slash, with "(Clone)" removed.
    /// If the walk reaches a null parent before the root the result is empty, and an empty result
    /// is recomputed on every access.
    /// </summary>
    public string fullName
    {
        get
        {
            if (string.IsNullOrEmpty(mFullName))
            {
                mFullName = "";
                Transform tt = gameObject.transform;
                while (tt != GameUITools2.uiRoot)
                {
                    mFullName = tt.name + "/" + mFullName;
                    tt = tt.parent;
                    if (tt == null)
                    {
                        mFullName = "";
                        break;
                    }
                }
               
                mFullName = mFullName.Replace("(Clone)", "");
            }
            return mFullName;
        }
    }
    
    public GameObject Find(string name)
    {
        return GameUITools2.FindByName(gameObject, fullName, name);
    }
    
    /// <summary>
    /// Adds the component when the found object lacks it, so null is returned only when no object
    /// matches the path.
    /// </summary>
    public T Find<T>(string name) where T : Component
    {
        GameObject ob = Find(name);
        if (ob != null)
        {
            T t = ob.GetComponent<T>();
            if (t == null)
            {
                t = ob.AddComponent<T>();
            }
            return t;
        }
        return null;
    }
    
    // 父对象 
    public GameObject parent
    {
        // Resolved once and cached: the transform's current parent, or the UI root object when
        // there is none.
        get
        {
            if (this._parent == null)
            {
                if (this.gameObject.transform.parent == null)
                {
                    this._parent = GameUITools2.ui.gameObject;
                }
                else
                {
                    this._parent = this.gameObject.transform.parent.gameObject;
                }
            }
            return this._parent;
        }
        set
        {
            this._parent = value;
        }
    }
    
    
    // 切换显示状态 
    public void Show()
    {
        // Flips the current state; the overload below ignores calls that would not change it.
        Show(!isShowing);
    }
    
    // 设置显示状态 
    public void Show(bool isShowing)
    {
        if (this.isShowing == isShowing)
            return;
        this.isShowing = isShowing;
        ToShow();
    }
    
    protected virtual void ToShow()
    {
        BaseShow();
        if (isShowing)
        {
            if (isFirst)
            {
            }
            isFirst = false;
        }
    }
    
    protected virtual void BaseShow()
    {
        // The cover is activated and reparented before the panel itself, using the same isShowing
        // value.
        if (isShowCoverPanel)
        {
            ShowCoverPanel();
        }
        gameObject.SetActive(isShowing);
        if (isShowing)
        {
            GameUITools2.ToTop(GameUITools2.ui.gameObject, gameObject, false);
            GameUITools2.AddChild(parent, gameObject);
            transform.localPosition = Vector3.zero;
        }
    }
    
    // 背板 
    UIPanel _coverPanel;
    
    public UIPanel coverPanel
    {
        get
        {
            // Created on first access: a black rect 10 units larger than the UI in each dimension
            // with coverAlpha transparency, plus a collider so clicks hit the cover and reach
            // OnCoverPanel. The inner coverPanel access is safe because the field is already
            // assigned.
            if (this._coverPanel == null)
            {
                this._coverPanel = GameUITools2.Creat<UIPanel>();
                this._coverPanel.name = "coverPanel";
                UITexture rect = GameUITools2.CreatRect((int)GameUITools2.uiWidth + 10, (int)GameUITools2.uiHeight + 10, Color.black, coverAlpha);
                GameUITools2.AddChild(this._coverPanel.gameObject, rect.gameObject);
                NGUITools.AddWidgetCollider(this._coverPanel.gameObject);
                UIEventListener.Get(coverPanel.gameObject).onClick = OnCoverPanel;
            }
            return this._coverPanel;
        }
    }
    
    // 显示背板 
    public void ShowCoverPanel()
    {
        coverPanel.gameObject.SetActive(isShowing);
        if (isShowing)
        {
            GameUITools2.ToTop(GameUITools2.ui.gameObject, coverPanel.gameObject, false);
            GameUITools2.AddChild(parent, coverPanel.gameObject);
        }
    }
    
    protected virtual void OnCoverPanel(GameObject go)
    {
    }
    
    UpdateResController updateInfo;
    
    public void Config(UpdateResController info)
    {
        updateInfo = info;
    }

    UILabel progressPrec;
    UILabel progressText;
    UILabel progressData;
    private void Awake()
    {
        // Each label lookup adds a UILabel if the found object has none; only the alert dialog is
        // hidden here.
        progressPrec = Find<UILabel>("ProgressPrec");
        progressText = Find<UILabel>("ProgressText");
        progressData = Find<UILabel>("ProgressData");
        alert = Find("Alert");
        alertTxt = Find<UILabel>("Alert/AlertText");
        alertBtn = Find("AlertBtn");

        confirm = Find("Confirm");
        confirmTxt = Find<UILabel>("Confirm/AlertText");
        sureBtn = Find<UIButton>("SureBtn");
        cancelBtn = Find<UIButton>("CancelBtn");

        progressPrec.text = "";
        progressData.text = "";
        progressData.gameObject.SetActive(true);
        alert.SetActive(false);
    }


    void Update()
    {
        if (updateInfo != null)
        {
            
            // Runs each frame after Config; any exception from the progress update is silently
            // dropped for that frame.
            try{
                ShowUpdate(updateInfo.message);
            }catch{}
        }
    }
    public void ShowUpdate(string msg)
    {
        
        progressText.text = updateInfo.message;
        // While a download is running its progress is used; once it finishes, or when there is no
        // download but the update has ended, unpacking progress is used instead. Otherwise
        // realProgress keeps its previous value. Both are scaled by 100 and rounded.
        if (null != updateInfo.CurWWW)
        {
            if (updateInfo.CurWWW.isDone || updateInfo.CurWWW.progress >= 1)
            {
                realProgress = (float)Math.Round(updateInfo.UnpackingProcess * 100);
            }
            else 
                realProgress = (float)Math.Round(updateInfo.CurWWW.progress *100);
        }
        else if (updateInfo.IsEnd)
        {
            realProgress =(float) Math.Round(updateInfo.UnpackingProcess * 100);
        }
        
        ReshapeProgress();
        ShowProgress();
    }
    GameObject alert;
    GameObject alertBtn;
    UILabel alertTxt;
    public void Alert(string msg,System.Action callBack=null)
    {
        alertTxt.text = msg;

        // Assigning onClick replaces any earlier handler, so only the latest callback runs; the
        // dialog hides after it.
        UIEventListener.Get(alertBtn).onClick = (go) =>
        {
            if (callBack != null) callBack();
            alert.SetActive(false);
        };
        alert.SetActive(true);
    }

    GameObject confirm;
    UIButton sureBtn;
    UIButton cancelBtn;
    UILabel confirmTxt;
    public void Confirm(string msg, System.Action sureCallback, System.Action cancelCallBack)
    {
        confirmTxt.text = msg;

        // Both handlers are replaced on every call and each hides the dialog after its callback.
        UIEventListener.Get(sureBtn.gameObject).onClick = (go) =>
        {
            sureCallback();
            confirm.SetActive(false);
        };
        UIEventListener.Get(cancelBtn.gameObject).onClick = (go) =>
        {
            cancelCallBack();
            confirm.SetActive(false);
        };
        confirm.SetActive(true);
    }



    GameObject child;
    private UITweener[] tweens;
    /// <summary>
    /// Shared by all instances; divided by 1000 for the KB label.
    /// </summary>
    public static long totalSize;
    /// <summary>
    /// 整形为更新进度条服务
    /// </summary>
    public double ReshapeProgress()
    {
        // Compresses 0–80 into 0–40, stretches 80–90 into 40–70 and pins anything above 90 at 99.
        // For example realProgress 85 gives (85-80)*3+40 = 55. The return value is always 0; the
        // result lives in shapedProgress.
        if (realProgress <= 80)
            shapedProgress = realProgress / 2;
        else if (realProgress > 90)
            shapedProgress = 99;
        else 
            shapedProgress = (realProgress - 80)*3 + 40 ;

        return 0;
    }
    /// <summary>
    /// 平滑更新进度条显示数值
    /// </summary>
    public void ShowProgress()
    {

        // Per-frame step: frozen above 99, doubled above 60.
        float speedFactor = Time.deltaTime;
        if (realProgress > 99)
            speedFactor *= 0;
        else if (realProgress > 60)
            speedFactor *= 2;

        // Priority: exact 100 snaps to 100; a gap over 10 points lerps toward the shaped target; a
        // real value below 60 that has fallen behind the display pulls it back down; otherwise the
        // display creeps up by the step, capped at 99.99 so only a real 100 shows 100.
        if (realProgress == 100)
            showProgress = 100;
        else if (shapedProgress > showProgress + 10)
        {
            showProgress = Mathf.Lerp(showProgress, shapedProgress, speedFactor);
        }
        else if (realProgress < showProgress && realProgress < 60f)
        {
            showProgress = realProgress;
        }
        else
        {
            showProgress += speedFactor;
            if (showProgress > 99.99f)
                showProgress = 99.99f;
        }
    
        progressPrec.text = (float)Math.Round(showProgress) + "%";

        // The byte counter climbs toward the share of totalSize matching the displayed percentage,
        // by at least 20 per frame or half the remaining gap scaled by deltaTime.
        float target = showProgress * totalSize / 100f;
        if (showDownloadB < target)
        {
            showDownloadB += Mathf.Max(20,(target - showDownloadB)/2 * Time.deltaTime); 
        }
        progressData.text = string.Format("{0}KB/{1}KB", Mathf.Floor(showDownloadB / 1000), Mathf.Floor(totalSize/ 1000f));
    }
}
